/*
 * Builds a Xamarin.Forms page for mutual fund transactions and sets Buy as the starting flow and
 * active tab. After construction it queries the unit holder accounts, then builds in code a
 * tappable unit holder row with a dropdown list. Picking a holder writes its account number into
 * MFAccount and calls firstSetUp, which also runs on every OnAppearing. ReloadData fetches the
 * fund list for the current FlowType on a background thread and, for savings-plan flows, the plan
 * list; parsingList and the main-thread dispatch then publish the results through property change
 * notifications on the page itself, which is its own BindingContext.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Schedule;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Globalization;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {
        /// <summary>
        /// OnFocused and OnUnFocused put these two values into Colorline and raise a change for it,
        /// so bindings on the page switch the line colour as focus moves.
        /// </summary>
        public const string WhiteLineColor = "#E0E0E0";
        public const string YellowColor = "#F9CD00";

        // ----- Unit Holder Selection -----
        AbsoluteLayout unitHolderEntryLayout;
        /// <summary>
        /// The entry, both labels and the account image share one tap recognizer, so a tap anywhere
        /// on the unit holder row toggles the dropdown.
        /// </summary>
        SyrorelEntryLineColor UnitHoderEntry;
        Label UnitHolderLabel;
        Label selectedUnitHolderLabel;
        ListView UnitHoderListView;
        /// <summary>
        /// Set only in the animation finish callbacks, so it changes about 250 ms after an expand
        /// or collapse starts, not when the tap happens.
        /// </summary>
        bool UnitHoderListExpanded;
        AccountList allUnitHolderList;

        /// <summary>
        /// Null until a row is picked; ReloadData sends SelectedUnitHolder?.AccNo, so the fund
        /// query gets null before any choice.
        /// </summary>
        public AccountEntity SelectedUnitHolder { get; set; }

        string PreSelectedUnitHolder;

        Color _colorbd;
        /// <summary>
        /// Raises a change named "colorbd" on every set, even when the value is unchanged; the
        /// constructor sets it to 238, 238, 238.
        /// </summary>
        public Color colorbd
        {
            set
            {
                _colorbd = value;
                OnPropertyChanged("colorbd");
            }
            get { return _colorbd; }
        }

        bool _isShow = false;
        /// <summary>
        /// The account handed to the constructor; the unit holder selection overwrites its AccNo,
        /// and the savings-plan query in ReloadData reads that AccNo.
        /// </summary>
        AccountEntity MFAccount { get; set; }
        public AccountList _unitholderList { get; set; }
        public ObservableCollection<MutualFundInfoEntity> mutualfundList { get; set; }
        public ObservableCollection<MutualFundInfoEntity> temp { get; set; }
        public ObservableCollection<MutualFundGroupName> group { get; set; }
        public ObservableCollection<MutualFundGroupName> groupDup { get; set; }
        public MutualFundInfoList mfList { get; set; }
        public ListOfValueList lovCompanyNames { get; set; }

        public List<MutualFundGroupEntity> groupList { get; set; }

        public string SearchText { get; set; }
        public string Colorline { get; set; }

        /// <summary>
        /// Chooses what ReloadData fetches and where the back button goes; the constructor starts
        /// it at Buy.
        /// </summary>
        public MFFlowType FlowType { get; set; }
        public MFFlowType GroupFundType { get; set; }
        public MFFlowType CurrentGroupFolwTypeAdd { get; set; }
        public MFFlowType CurrentGroupFolwType { get; set; }
        /// <summary>
        /// Captured once when the page is created; the methods below read
        /// PrinoMex.Current.Connection and PrinoMex.Current.Language directly instead.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        string lang = PrinoMex.Current.Language;

        public MutualFundTransactionPage(AccountEntity accountEntity)
        {
            // The collections are created before InitializeComponent and the item templates, so
            // nothing set up afterwards finds them null; SetUpRSPData appends to rspList and needs
            // it to exist.
            mutualfundList = new ObservableCollection<MutualFundInfoEntity>();
            temp = new ObservableCollection<MutualFundInfoEntity>();
            group = new ObservableCollection<MutualFundGroupName>();
            groupList = new List<MutualFundGroupEntity>();
            rspList = new ObservableCollection<ScheduleRowItem>();
            InitializeComponent();
            listDataFund.ItemTemplate = CreateFundItemTemplate();
            listDataFundRSP.ItemTemplate = CreateTransactionItemTemplate();

            NavigationPage.SetHasNavigationBar(this, false);

            this.BindingContext = this;
            FlowType = MFFlowType.Buy;
            GroupFundType = MFFlowType.groupFund_Fund;
            colorbd = Color.FromRgb(238, 238, 238); //#EEEEEE

            MFAccount = accountEntity;


            // Queued on the main thread, so these visibility changes run after the constructor
            // returns: only the Buy underline shows and the no-data label is hidden.
            Device.BeginInvokeOnMainThread(() =>
            {
                CheckIsVisible("lineTabBuy", true);
                CheckIsVisible("lineTabSell", false);
                CheckIsVisible("lineTabSwitch", false);
                CheckIsVisible("lineTabRSP", false);
                CheckIsVisible("LblNoDataTabBuy", false);

            });

            // Buy gets the dark text and the other tabs grey, matching FlowType = Buy.
            TabBuy.TextColor = Color.FromRgb(58, 52, 51); //#3A3433
            TabSell.TextColor = Color.FromRgb(153, 153, 153); //#999999
            TabSwitch.TextColor = Color.FromRgb(153, 153, 153); //#999999
            TabRSP.TextColor = Color.FromRgb(153, 153, 153); //#999999

            //#FFD500
            groupFund.BackgroundColor = Color.FromRgb(255, 213, 0);
            CurrentGroupFolwType = MFFlowType.groupFund_Fund;

            // AfterInitialForms is async void and is not awaited, so the constructor returns at
            // its first await and the unit holder row is added only after the account query
            // completes.
            AfterInitialForms(true);

        }

        async void AfterInitialForms(bool redeem)
        {
            unitHolderEntryLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0, 8, 0, 0),
                BackgroundColor = Color.White,
                HeightRequest = 60,

            };

            // Shows the masked account number under the caption; the 75-unit left margin leaves
            // room for the account image placed at x = 10.
            selectedUnitHolderLabel = new CustomLabel { FontSize = 16, FontFamily = "DalviroCondensed", Margin = new Thickness(75, 0, 0, 0), IsEllipsize = true, AutomationId = "lbl_unitholder_mutualfund" };

            FullWaitingSign.ShowWaitingSign(this);
            // The waiting sign covers only this account query; the type code and flag are passed
            // as given.
            _unitholderList = await PrinoMex.Current.Connection.ListAccountInquiryByAccType(7, true);
            FullWaitingSign.RemoveWaitingSign(this);

            // With zero or one unit holder there is nothing to choose, so the entry is shown
            // without the dropdown icon and the label shows the first account, or the page's
            // fund account when the list holds no account.
            if (_unitholderList != null && _unitholderList.Account.Count <= 1)
            {
                UnitHoderEntry = new SyrorelEntryLineColor
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = false,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    Margin = new Thickness(75, 0, 0, 0),
                    IconImageAutomationId = "ddl_unitholder_mutualfund"
                };
                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(_unitholderList.Account.Count > 0 ? _unitholderList.Account[0].AccNo : MFAccount.AccNo);
            }
            else
            {
                // Reached with two or more accounts and also when the query returns null; the
                // label still starts at the page's own account, e.g. with three accounts it shows
                // MFAccount.AccNo masked, not the first list entry.
                UnitHoderEntry = new SyrorelEntryLineColor
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = true,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
                    Margin = new Thickness(75, 0, 0, 0),
                    LabelAutomationId = "lbl_allunitholder_mutualfund"
                };
                selectedUnitHolderLabel.Text = AccountUtils.GetTypeMaskAccount(MFAccount.AccNo);
            }

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += UnitHolderEntry_Tapped;
            UnitHoderEntry.GestureRecognizers.Add(tapGestureRecognizer);
            // Rectangle(0, 0, 1, 1) with SizeProportional makes the entry fill the whole row; the
            // image, caption (y = 10) and value label (y = 26) are layered on top at absolute
            // positions.
            unitHolderEntryLayout.Children.Add(UnitHoderEntry,
                new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.SizeProportional);

            var imagemfaccount = new Image
            {
                AutomationId = "img_mfaccount_mutualfund",
                Source = GetSmallAccountImage()
            };
            imagemfaccount.GestureRecognizers.Add(tapGestureRecognizer);
            unitHolderEntryLayout.Children.Add(imagemfaccount, new Rectangle(10, 17, 57, 29), AbsoluteLayoutFlags.None);

            UnitHolderLabel = new Label
            {
                FontSize = 12,
                FontFamily = "Thongterm-Bold",
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                Margin = new Thickness(75, 0, 0, 0),
                IsVisible = true,
                Text = MutualFundResources.label_unit_holder,
                AutomationId = "lbl_unitholdertitle_mutualfund"
            };
            UnitHolderLabel.GestureRecognizers.Add(tapGestureRecognizer);
            unitHolderEntryLayout.Children.Add(UnitHolderLabel,
                new Rectangle(0, 10, 1, 20),
                AbsoluteLayoutFlags.WidthProportional);

            selectedUnitHolderLabel.GestureRecognizers.Add(tapGestureRecognizer);
            unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel,
                new Rectangle(0, 26, 1, 27),
                AbsoluteLayoutFlags.WidthProportional);


            // Starts hidden because UnitHoderListExpanded is still false here; the 180 height
            // matches the animation range, i.e. three rows of 60.
            UnitHoderListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsVisible = UnitHoderListExpanded,
                HeightRequest = 180,
                RowHeight = 60,
                BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    return new UnitHolderSelectionRowViewCell();
                }),
            };
            // Clearing SelectedItem at the end lets the same holder be picked again, but it raises
            // ItemSelected once more with a null item, which the null check skips.
            UnitHoderListView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
            {
                if (e.SelectedItem != null)
                {
                    SelectedUnitHolder = e.SelectedItem as AccountEntity;
                    OnPropertyChanged("SelectedUnitHolder");
                    UnitHoderEntry.Text = "";
                    UnitHolderLabel.IsVisible = true;
                    var txtAccountNo = AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);
                    selectedUnitHolderLabel.Text = txtAccountNo;
                    UnitHoderListView.SelectedItem = null;
                    CollapseUnitHolderList();
                    // Updating MFAccount.AccNo before firstSetUp makes the later savings-plan
                    // query use the chosen holder.
                    MFAccount.AccNo = SelectedUnitHolder.AccNo;

                    firstSetUp();
                }
            };

            var unitholderStack = new StackLayout { Spacing = 0 };
            unitholderStack.Children.Add(unitHolderEntryLayout);
            unitholderStack.Children.Add(UnitHoderListView);
            ContentLayout.Children.Add(unitholderStack, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            // Runs Loading on the thread pool without awaiting it, so the method returns as soon
            // as the task is queued.
            _ = Task.Run(Loading);
        }

        ImageSource GetSmallAccountImage()
        {
            var region = PrinoMex.Current.IsKSE ? "kse" : "acc";
            var type = "mutualfund";
            // The resource name follows the region, e.g. with IsKSE true it loads
            // BrasaRex.Images.Account.kse_small_mutualfund.png, otherwise
            // acc_small_mutualfund.png.
            return ImageSource.FromResource($"BrasaRex.Images.Account.{region}_small_{type}.png");
        }

        public void UnitHolderEntry_Tapped(object sender, EventArgs e)
        {
            if (UnitHoderListExpanded)
            {
                CollapseUnitHolderList();
            }
            else
            {
                ExpandUnitHolderList();
            }
        }

        private void ExpandUnitHolderList()
        {
            if (UnitHoderListExpanded)
            {
                return;
            }

            // On Android with an OSVersionCode below 21, the height is reset to -1 once the
            // expansion finishes, which clears the fixed request so the list sizes itself.
            var cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;
            // The height is set to zero before the list becomes visible, so it grows from nothing
            // instead of appearing at full size for a frame.
            UnitHoderListView.HeightRequest = 0;
            UnitHoderListView.IsVisible = true;
            // Animates HeightRequest from 0 to 180 in 16 ms steps over 250 ms, under the animation
            // name "expand" owned by this page.
            new Animation(d =>
            {
                UnitHoderListView.HeightRequest = d;
            }, 0, 180).Commit(
                this,
                "expand",
                16u,
                250u,
                null,
                (arg1, arg2) =>
                {
                    if (cantScroll)
                    {
                        UnitHoderListView.HeightRequest = -1;
                    }
                    UnitHoderListExpanded = true;
                }
            );
        }

        private void CollapseUnitHolderList()
        {
            if (!UnitHoderListExpanded)
            {
                return;
            }
            var cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;
            // Shrinks from 180 to 0; visibility and the flag are cleared only at the end, so the
            // list stays visible while it shrinks.
            new Animation(d =>
            {
                UnitHoderListView.HeightRequest = d;
            }, 180, 0).Commit(
                this,
                "collapse",
                16u,
                250u,
                null,
                (arg1, arg2) =>
                {
                    UnitHoderListView.IsVisible = false;
                    UnitHoderListExpanded = false;
                }
            );
        }

        /// <summary>
        /// firstSetUp runs on every appearance, including the first showing and each return from a
        /// page pushed on top.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            firstSetUp();
        }


        private async Task Loading()
        {
        }

        /// <summary>
        /// All the work runs on the thread pool; the three group flow types fetch nothing, and any
        /// other flow loads funds for the chosen holder.
        /// </summary>
        public void ReloadData()
        {
            _ = Task.Run(async () =>
            {
                try
                {
                    if (FlowType == MFFlowType.groupFund_Fund || FlowType == MFFlowType.groupFund_AssetManage || FlowType == MFFlowType.groupFund_FundType)
                    {

                    }
                    else
                    {
                        mfList = await PrinoMex.Current.Connection.ListMFByMFFlowType(FlowType, isFundLoaded, SelectedUnitHolder?.AccNo);

                        // Matches by enum name, so RSP_Buy, RSP_Sell and RSP_Switch all also load
                        // the savings plans for MFAccount.AccNo.
                        if (FlowType.ToString().Contains("RSP"))
                        {
                            RSPMutualFundList = await PrinoMex.Current.Connection.ListRSPMutualFund(MFAccount.AccNo);

                            if (RSPMutualFundList != null)
                            {
                                // Replaces the rspList instance with a new collection, while
                                // SetUpRSPData appends to whatever collection rspList holds.
                                rspList = ConvertScheduleListToScheduleRowItem(RSPMutualFundList);
                            }
                        }

                        // Called from the background task; parsingList sends its own UI update to
                        // the main thread.
                        parsingList(mfList);
                    }
                }
                catch (Exception ex)
                {
                }
            });

        }


        void OnUnFocused(object sender, FocusEventArgs e)
        {
            Colorline = MutualFundTransactionPage.WhiteLineColor;

            OnPropertyChanged("Colorline");
        }

        void OnFocused(object sender, FocusEventArgs e)
        {
            Colorline = MutualFundTransactionPage.YellowColor;
            OnPropertyChanged("Colorline");
        }

        public async void BackButton_Clicked(object sender, EventArgs e)
        {
            // In a savings-plan flow, back returns to the matching Buy, Sell or Switch group by
            // calling that group's click handler instead of leaving the page.
            if (FlowType == MFFlowType.RSP_Buy || FlowType == MFFlowType.RSP_Sell || FlowType == MFFlowType.RSP_Switch)
            {
                switch (FlowType)
                {
                    case MFFlowType.RSP_Buy:
                        {
                            groupBuy_Clicked(groupBuy, EventArgs.Empty);
                        }
                        break;
                    case MFFlowType.RSP_Sell:
                        {
                            groupSell_Clicked(groupSell, EventArgs.Empty);
                        }
                        break;
                    case MFFlowType.RSP_Switch:
                        {
                            groupSwitch_Clicked(groupSwitch, EventArgs.Empty);
                        }
                        break;
                }
            }
            else
            {
                GraphEntity graphEntity = new GraphEntity();
                // Outside the savings-plan flows, back loads the landing graph data and opens the
                // overview menu through PushAndRemoveNavigationStack with a count of 1.
                graphEntity = await PrinoMex.Current.Connection.GetGraphLandingDataMain();
                MutualFundNewOverviewMenu mfoMenu = new MutualFundNewOverviewMenu(graphEntity);
                await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, mfoMenu, 1);
            }
        }

        public string rspDatesuffix;
        public string rspUnit;
        public string rspFundname;
        public string rspToFundName;
        public string rspFundCode;
        public ObservableCollection<ScheduleRowItem> rspList { get; set; }
        public DTO.RSPMutualFund.RSPMutualFundList RSPMutualFundList { get; set; }

        /// <summary>
        /// False until the first non-null fund list is parsed, then true for every later fund query
        /// this page sends.
        /// </summary>
        bool isFundLoaded;

        /// <summary>
        /// Shows the funds of a loaded list; later loads pass isFundLoaded so the service knows
        /// the list is already on screen.
        /// </summary>
        void parsingList(MutualFundInfoList list)
        {
            // A null list or a null FundInfo returns early, leaving mutualfundList, mfList and
            // isFundLoaded as they were.
            if (list == null || list.FundInfo == null)
                return;
            mfList = list;
            checkMFInfo();
            Device.BeginInvokeOnMainThread(() =>
            {
                // A new collection is built on the main thread and announced by name, because the
                // mutualfundList setter raises no change itself.
                mutualfundList = new ObservableCollection<MutualFundInfoEntity>(mfList.FundInfo);
                OnPropertyChanged(nameof(mutualfundList));
            });
            // Set on the calling thread right away, so it can be true before the queued UI update
            // has run.
            isFundLoaded = true;
        }

        /// <summary>
        /// Turns each plan record into a display row: the fund name comes from FundNameEN when the
        /// language is "en" and from FundNameTH for any other value, the withdrawal account is
        /// masked, and Entity keeps the raw record.
        /// </summary>
        ObservableCollection<ScheduleRowItem> ConvertScheduleListToScheduleRowItem(DTO.RSPMutualFund.RSPMutualFundList list)
        {
            var rows = new ObservableCollection<ScheduleRowItem>();
            foreach (var record in list.RSPMutualFund)
            {
                rows.Add(new ScheduleRowItem
                {
                    FundCode = record.FundCode,
                    FundName = PrinoMex.Current.Language == "en" ? record.FundNameEN : record.FundNameTH,
                    Amount = record.Amount,
                    Unit = record.Unit,
                    ScheduleDisplay = GetScheduleDisplay(record),
                    AccountNo = AccountUtils.GetTypeMaskAccount(record.WithdrawAcct),
                    Entity = record
                });
            }
            return rows;
        }

        /// <summary>Fills the savings-plan list from RSPMutualFundList and shows it.</summary>
        void SetUpRSPData()
        {
            // Rows are appended to the existing rspList, which is not cleared first, so rows
            // already in the list remain.
            foreach (var row in ConvertScheduleListToScheduleRowItem(RSPMutualFundList))
            {
                rspList.Add(row);
            }
            CheckIsVisible("LblNoDataTabBuy", false);
            CheckIsVisible("listDataFundRSP", true);
        }

        /// <summary>
        /// Hides the plan list and shows the no-data label, the reverse of the last two steps of
        /// SetUpRSPData.
        /// </summary>
        void SetUpNoData()
        {
            CheckIsVisible("listDataFundRSP", false);
            CheckIsVisible("LblNoDataTabBuy", true);
        }

        IFormatProvider theCultureInfo = new CultureInfo("en-US");

        /// <summary>
        /// Plain auto-properties: bindings on the page see a later change only if OnPropertyChanged
        /// is raised for that name.
        /// </summary>
        public bool rspIsShowNull { get; set; }
        public bool rspIsShowlist { get; set; }

        public double rspOpacitySubcrib { get; set; }
        public double rspOpacityRedemp { get; set; }
        public double rspOpacitySwitch { get; set; }

        public bool rspIsShowline1 { get; set; }
        public bool rspIsShowline2 { get; set; }
        public bool rspIsShowline3 { get; set; }
    }
}
