/*
 * Builds a read-only receipt page for one IPO reservation history entry. The constructor first
 * stores the entry and header text in bindable properties, then loads the XAML and sets
 * history-mode flags on SAL.PrinoMex.Current. It then builds one confirmation row per field of the
 * entry and appends the rows to the MainContent layout. The page is its own BindingContext, so
 * every property setter raises a change notification for the XAML bindings. The row building has
 * to run after InitializeComponent, because it uses the named elements ReceiptView and
 * MainContent. The back button pops this page off the navigation stack.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Struct;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.IPO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPOTransactionDetail : ContentPage
    {
        /// <summary>
        /// Backing fields for the bindable properties below. The strings start as "" rather than
        /// null, so bound labels show empty text until a value is assigned.
        /// </summary>
        private string _pageHeader = "";
        private string _text_BackNavigation = "";
        private ImageSource _tranStatusImage;
        private string _errorMessage = "";
        private bool _isIndicatorRunning;

        /// <summary>
        /// The order of steps matters here. BeforeInitialForms runs before InitializeComponent, so
        /// the entry and text values already exist when the XAML is parsed. AfterInitialForms runs
        /// after it, because it needs the named XAML elements and sets BindingContext, which makes
        /// the bindings read the values stored earlier.
        /// </summary>
        public IPOTransactionDetail(DebentureHistoryEntity item)
        {
            BeforeInitialForms(item);

            InitializeComponent();

            // These two flags are set on the shared current instance, where other code can read
            // them. They are set before the rows are built.
            SAL.PrinoMex.Current.IsEntryNo = false;
            SAL.PrinoMex.Current.IsHistory = true;

            // AfterInitialForms is declared async but contains no await, so it runs to completion
            // inside this constructor call.
            AfterInitialForms();
            

            // This is assigned after AfterInitialForms has set BindingContext, so the setter's
            // change notification reaches the already bound view.
            Text_BackNavigation = BrasaRex.Resources.TransferResources.hisory_back_page_transaction_hisory;
        }




        /// <summary>
        /// HistoryData is a plain auto-property with no change notification. It is assigned before
        /// BindingContext is set, so the bindings still see it when the context is attached.
        /// </summary>
        public DebentureHistoryEntity HistoryData { get; set; }
        /// <summary>
        /// Each setter stores the value and then calls OnPropertyChanged with the property name,
        /// which updates any XAML binding on that name.
        /// </summary>
        public string Page_Header { get => _pageHeader; set { _pageHeader = value; OnPropertyChanged(nameof(Page_Header)); } }
        public string Text_BackNavigation { get => _text_BackNavigation; set { _text_BackNavigation = value; OnPropertyChanged(nameof(Text_BackNavigation)); } }

        /// <summary>
        /// Show image icon based on transstatus
        /// </summary>
        public ImageSource TranStatusImage { get => _tranStatusImage; set { _tranStatusImage = value; OnPropertyChanged(nameof(TranStatusImage)); } }

        /// <summary>
        /// Show error message
        /// </summary>
        public string ErrorMessage { get => _errorMessage; set { _errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); } }

        /// <summary>
        /// Show/Hide loading
        /// </summary>
        public bool IsIndicatorRunning { get => _isIndicatorRunning; set { _isIndicatorRunning = value; OnPropertyChanged(nameof(IsIndicatorRunning)); } }

        /// <summary>
        /// Actions before constructor
        /// </summary>
        /// <param name="item"></param>
        private void BeforeInitialForms(DebentureHistoryEntity item)
        {
            // If item is null, HistoryData is still assigned null before the ErrorDisplay read
            // throws. The exception is caught, Page_Header stays "", and AfterInitialForms then
            // skips all row building because of its null check.
            try
            {

                HistoryData = item;

                // Both null and empty ErrorDisplay map to "", so ErrorMessage is never left null
                // for the bound view.
                if (HistoryData.ErrorDisplay.IsNullOrEmpty())
                {
                    ErrorMessage = "";
                }
                else
                {
                    ErrorMessage = HistoryData.ErrorDisplay;
                }

                Page_Header = BrasaRex.Resources.IPOResources.Reserve_IPO;

            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Actions after constructor
        /// </summary>
        async void AfterInitialForms()
        {
            // The rows are built in this order: date, reference number, from, to, amount, unit,
            // receiving account, subscription number, and an optional memo. Each row is a
            // SYRORELConfirmView that takes an icon, a header label, a data value, optional detail
            // lines, and an automation-id set. The automation ids give UI tests a fixed name for
            // each icon and label.
            try
            {
                ReceiptView.IsVisible = true;
                NavigationPage.SetHasNavigationBar(this, false);

                // Setting BindingContext to this makes every property of the page available to the
                // XAML bindings. Values stored before this line become visible to the bindings at
                // this point.
                BindingContext = this;

                // The indicator is switched on here and off at the end of the try block or in the
                // catch block. Since nothing is awaited in between, both changes happen within the
                // same constructor call.
                IsIndicatorRunning = true;

                // With no entry there are no rows to build. The page then shows only the XAML
                // content and the header.
                if(HistoryData != null)
                {
                    var headIconTransdt = new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "img_TransdtIconTransHist_IPO",
                        LabelHeaderAutomationId = "lbl_transdtTopicTransHist_IPO",
                        LabelDataAutomationId = "lbl_transdtTransHist_IPO",
                    };


                    var contentDatetime = new Views.Custom.SYRORELConfirmView(Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                                                                   BrasaRex.Resources.TransferResources.history_detail_transaction_dete,
                                                                   this.HistoryData.CreatedDateTimeDisplay, null,
                                                                   0, 0, false, null, false, automationId: headIconTransdt, WidthRequestIcon: 30, HeightRequestIcon: 30);

                    var headIconRefNo = new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "img_refNoIconTransHist_IPO",
                        LabelHeaderAutomationId = "lbl_refNoTopicTransHist_IPO",
                        LabelDataAutomationId = "lbl_refNoTransHist_IPO",
                    };

                    var contentRefNo = new Views.Custom.SYRORELConfirmView(Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                                                                           BrasaRex.Resources.TransferResources.history_detail_ref_no,
                                                                           this.HistoryData.RefNo, null, 0, 0, false, automationId: headIconRefNo, WidthRequestIcon: 30, HeightRequestIcon: 30);


                    // The From icon is looked up from the source bank code. If the code is
                    // missing, GetValueOrDefault supplies a fixed code instead.
                    var fromIconBank = BrasaRex.Views.Favorite.FavoriteExtention.GetImageFromBankCode(this.HistoryData.FrBankCode.GetValueOrDefault("025"));

                    var headFrom = new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "img_accTypeIconTransHist_IPO",
                        LabelHeaderAutomationId = "lbl_fromAccTopicTransHist_IPO",
                        LabelDataAutomationId = "lbl_fromAccTopicTransHist_IPO",
                        LabelDetailAutomationId = new[] { "lbl_fromAccNoTransHist_IPO" }
                    };

                    var contentFrom = new Views.Custom.SYRORELConfirmView(fromIconBank,
                                                                    BrasaRex.Resources.DebentureHistoryResources.From,    
                                                                    this.HistoryData.FromAccName, 
                                                                    new[] { this.HistoryData.FromAccNoDisplay },
                                                                    0, 0, false, automationId: headFrom, WidthRequestIcon: 30, HeightRequestIcon: 30);

                    // If ToBankCode is null, empty or whitespace, a bundled icon resource is used.
                    // Otherwise the icon is looked up from that bank code, in the same way as the
                    // From icon.
                    var toIconPartner = this.HistoryData.ToBankCode.IsNullOrEmptyOrWhiteSpace() ? ImageSource.FromResource("BrasaRex.Images.Debenture.toacc_tranhis_icon_3x.png") :
                                                Views.Favorite.FavoriteExtention.GetImageFromBankCode(this.HistoryData.ToBankCode);

                    var headTo = new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "img_assetIconTransHist_IPO",
                        LabelHeaderAutomationId = "lbl_assetCodeTopicTransHist_IPO",
                        LabelDataAutomationId = "lbl_assetCodeTransHist_IPO",
                        LabelDetailAutomationId = new[] { "lbl_assetNameTransHist_IPO" }
                    };

                    var contentTo = new Views.Custom.SYRORELConfirmView(toIconPartner,
                                                                    BrasaRex.Resources.IPOResources.IPO,
                                                                    this.HistoryData.SetCodeDisplay,
                                                                    new[] { this.HistoryData.AssetNameDisplay },
                                                                    0, 0, false, automationId: headTo, WidthRequestIcon: 30, HeightRequestIcon: 30);

                    var arrowHeight = 15;
                    var arrowStrock = 0;

                    // The From and To rows are never added to MainContent themselves. They reach
                    // the layout only through this arrow view, which receives them together with
                    // the stroke value 0 and the height value 15.
                    var contentArrow = new Views.Custom.SYRORELConfirmArrow(contentFrom, contentTo, arrowStrock, arrowHeight) { AutomationId = "img_pointAssetTransHist_IPO" };

                    //Amount
                    var detailAmount = new List<string>();
                    // The amount row always gets exactly one detail line, the formatted service
                    // fee. A null FeeAmount is first replaced by 0.0 on the entry, so that line
                    // shows zero instead of an empty value. For example, with a null fee the
                    // string Amount.FormatAmountServiceFee is formatted with 0.0,
                    // CurrencyCodeDisplay and the service-fee label.
                    if (this.HistoryData.FeeAmount.HasValue)
                    {
                        detailAmount.Add(string.Format(Amount.FormatAmountServiceFee, this.HistoryData.FeeAmount, this.HistoryData.CurrencyCodeDisplay, BrasaRex.Resources.TransferResources.history_detail_service_fee));
                    }
                    else
                    {
                        this.HistoryData.FeeAmount = 0.0M;
                        detailAmount.Add(string.Format(Amount.FormatAmountServiceFee, this.HistoryData.FeeAmount, this.HistoryData.CurrencyCodeDisplay, BrasaRex.Resources.TransferResources.history_detail_service_fee));
                    }

                    var headAmount = new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "img_amountIconTransHist_IPO",
                        LabelHeaderAutomationId = "lbl_amountTopicTransHist_IPO",
                        LabelDataAutomationId = "lbl_amountTransHist_IPO",
                        LabelDetailAutomationId = new[] { "lbl_feeTransHist_IPO" }
                    };

                    var contentAmount = new Views.Custom.SYRORELConfirmView(Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                                                                            BrasaRex.Resources.DebentureHistoryResources.Amount,
                                                                            this.HistoryData.AmountDisplay,
                                                                            detailAmount.ToArray(),
                                                                            0, 0, false, automationId: headAmount, WidthRequestIcon: 30, HeightRequestIcon: 30);

                    //Unit
                    var headUnit = new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "img_amountIconTransHist_IPO",
                        LabelHeaderAutomationId = "lbl_unitTopicTransHist_IPO",
                        LabelDataAutomationId = "lbl_unitTransHist_IPO",
                    };

                    // Unlike the other rows, this one passes an empty resource name as its icon
                    // source.
                    var contentUnit = new Views.Custom.SYRORELConfirmView(Xamarin.Forms.ImageSource.FromResource(""),
                                                                            BrasaRex.Resources.DebentureHistoryResources.Unit,
                                                                            this.HistoryData.UnitDisplayIPO,
                                                                            null,
                                                                            0, 0, false, automationId: headUnit, WidthRequestIcon: 30, HeightRequestIcon: 30);

                    //Account for receving 
                    var headRecAcc = new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "img_accReceivableIconTransHist_IPO",
                        LabelHeaderAutomationId = "lbl_accReceivableTopicTransHist_IPO",
                        LabelDataAutomationId = "lbl_accnoReceivableTransHist_IPO",
                    };

                    var contentRecAcc = new Views.Custom.SYRORELConfirmView(Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.MutualFund.passbook.png"),
                                                                        BrasaRex.Resources.IPOResources.account_for_receiving_interest,
                                                                        this.HistoryData.RefundAccNoDisplay,
                                                                            null,
                                                                            0, 0, false, automationId: headRecAcc, WidthRequestIcon: 30, HeightRequestIcon: 30);

                    //Subscription no
                    var headSubscriptionNo = new Custom.SYRORELConfirmViewAutomationId
                    {
                        IconAutomationId = "img_reserveNoIconTransHist_IPO",
                        LabelHeaderAutomationId = "lbl_reserveNoTopicTransHist_IPO",
                        LabelDataAutomationId = "lbl_reserveNoTransHist_IPO",
                    };

                    var contentSubscriptionNo = new Views.Custom.SYRORELConfirmView(Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Debenture.reservehis_ipo_icon.png"),
                                                                        BrasaRex.Resources.IPOResources.subscription_no_IPO,
                                                                        this.HistoryData.ReserveNo,
                                                                            null,
                                                                            0, 0, false, automationId: headSubscriptionNo, WidthRequestIcon: 30, HeightRequestIcon: 30);

                    // The order in which children are added decides their order on screen: the
                    // From/To arrow, then amount, unit, receiving account, subscription number,
                    // reference number and date. Memo, when present, is appended after all of
                    // these.
                    MainContent.Children.Add(contentArrow);
                    MainContent.Children.Add(contentAmount);
                    MainContent.Children.Add(contentUnit);
                    MainContent.Children.Add(contentRecAcc);
                    MainContent.Children.Add(contentSubscriptionNo);
                    MainContent.Children.Add(contentRefNo);
                    MainContent.Children.Add(contentDatetime);

                    //Memo
                    if (!this.HistoryData.Memo.IsNullOrEmpty())
                    {
                        var headMeMo = new Custom.SYRORELConfirmViewAutomationId
                        {
                            IconAutomationId = "img_meMoIconTransHist_IPO",
                            LabelHeaderAutomationId = "lbl_meMoTopicTransHist_IPO",
                            LabelDataAutomationId = "lbl_meMoTransHist_IPO",
                        };

                        var contentMeMo = new Views.Custom.SYRORELConfirmView(Xamarin.Forms.ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
                                                                                BrasaRex.Resources.TransferResources.confirm_label_note,
                                                                                this.HistoryData.Memo,
                                                                                null,
                                                                                0, 0, false, automationId: headMeMo, WidthRequestIcon: 30, HeightRequestIcon: 30);

                        MainContent.Children.Add(contentMeMo);
                    }
                }

                IsIndicatorRunning = false;
            }
            catch (Exception)
            {
                // If building any row throws, the catch block turns off the indicator. The rows
                // added before the failing one stay in MainContent, and the rest of the page is
                // left as it is.
                IsIndicatorRunning = false;
            }

        }

        /// <summary>
        /// PopAsync removes the top page from the navigation stack. Its task completes with the
        /// page that was removed.
        /// </summary>
        private Task<Xamarin.Forms.Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        /// <summary>
        /// Hardware back presses go straight to the default behaviour, without the extra handling
        /// the on-screen back button has.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// This is the handler for the on-screen back button. It awaits the pop so the navigation
        /// finishes inside the handler, and it is async void because event handlers must return
        /// void.
        /// </summary>
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            await LogOutAndClose();
        }

        /// <summary>
        /// Nothing runs on appearing apart from the base behaviour, since all content is built once
        /// in the constructor.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
