/*
 * Shows a mutual fund portfolio tab: a unit holder picker row with a drop-down list, and a pie
 * graph summary whose amount, gain or loss, percentage and date are exposed as bindable
 * properties. The constructor stores the graph and account data it is given, builds the picker row
 * in AfterInitialForms and then calls Loading. Picking a row sets SelectedUnitHolder and runs
 * BindingData. BindingData gets graph data either for that holder or, for the all-accounts entry,
 * from the constructor's graph or a landing data call. It fills the text properties and calls
 * MyFundListLoadForm to rebuild the list with an all-accounts entry in front. Whether the list is
 * open is tracked in UnitHoderListExpanded, which changes only when the expand or collapse
 * animation finishes.
 */
using BrasaRex.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MyPortfolioContentView : ContentView, MutualFundNewMyPortfolio.OnTabBarItemAppearing
    {
        /// <summary>
        /// Holds the holder accounts. MyFundListLoadForm and ReloadData fetch them only when this
        /// is null and otherwise reuse it. When it is not null its Account list must be set,
        /// because Account.Count is read directly.
        /// </summary>
        public AccountList _accountFund = new AccountList();
        /// <summary>
        /// The list shown in the drop-down: an all-accounts placeholder entry followed by the same
        /// AccountEntity objects held in _accountFund. It is rebuilt on each load when there is
        /// more than one account.
        /// </summary>
        public AccountList _accountFundAllUnit = new AccountList();
        /// <summary>
        /// When its AccNo is set, this holder is shown first in the row and becomes
        /// SelectedUnitHolder in AfterInitialForms.
        /// </summary>
        public AccountEntity _selectedFromMyAcc = new AccountEntity();
        public ResultEntity SuitExpire = new ResultEntity();
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();
        /// <summary>
        /// The graph currently displayed. BindingData replaces it on every call and hands it to
        /// ClearGraph at the end.
        /// </summary>
        private GraphEntity _graph = new GraphEntity();
        /// <summary>
        /// The all-holders graph from the constructor. BindingData reuses it for the all-accounts
        /// entry as long as it has a PieGraph, so no landing data call is needed.
        /// </summary>
        private GraphEntity _graphAllUnit = new GraphEntity();

        /// <summary>
        /// Used only to format today's date when the graph has no DateGraph: Thai when the app
        /// language is "th", otherwise en-AU.
        /// </summary>
        private IFormatProvider theCultureInfo = new System.Globalization.CultureInfo("en-AU", true);
        private IFormatProvider theCultureInfoTH = new System.Globalization.CultureInfo("th", true);
        /// <summary>
        /// Three-section format for positive, negative and zero values. The negative section has no
        /// minus sign, so -1234.5 becomes "1,234.50" and the sign is not part of the text; zero
        /// gives "0.00". Separators follow the current culture because string.Format is called
        /// without a provider.
        /// </summary>
        private string settingFormat = "{0:#,##0.00;#,##0.00;0.00}";
        private string settingFormat2 = "{0:#,##0.0;#,##0.0;0.0}";
        /// <summary>
        /// Fallback texts used when the pie graph has no value for the percentage, or for the
        /// amount and the gain or loss.
        /// </summary>
        private string zeropercent = "0%";
        private string zeroset = "0.00";

        /// <summary>
        /// Auto-property that does not raise PropertyChanged itself, so every shown assignment is
        /// followed by OnPropertyChanged("SelectedUnitHolder"). It holds either a real account or
        /// the all-accounts placeholder entry from the list.
        /// </summary>
        public BrasaRex.DTO.AccountEntity SelectedUnitHolder
        {
            get; set;
        }

        //Unit Holder
        private AbsoluteLayout unitHolderEntryLayout;
        private Views.Custom.SyrorelEntryLineColor UnitHoderEntry;
        private Label UnitHolderLabel;
        private Label selectedUnitHolderLabel;
        private ListView UnitHoderListView;
        /// <summary>
        /// Becomes true only when the expand animation finishes and false only when the collapse
        /// animation finishes. Taps and both animation methods read it to decide which way to go.
        /// </summary>
        private bool UnitHoderListExpanded = false;
        private AccountList allUnitHolderList = null;
        /// <summary>
        /// Account number to select once the list is loaded. A match clears it, so it is applied
        /// once. The placeholder entry can never match, because only _accountFund.Account is
        /// searched.
        /// </summary>
        private string PreSelectedUnitHolder = null;

        /// <summary>
        /// Bindable properties. Each setter stores the value and raises PropertyChanged with a
        /// string literal that must equal the property name, or XAML bindings stop updating. The
        /// numbered isValue, txtDataValue and txtTextDataValue groups up to 6 all follow this
        /// pattern.
        /// </summary>
        private bool _isValue1;
        public bool isValue1
        {
            set
            {
                _isValue1 = value;
                OnPropertyChanged("isValue1");
            }
            get
            {
                return _isValue1;
            }
        }

        private string _txtDataValue1;
        public string txtDataValue1
        {
            set
            {
                _txtDataValue1 = value;
                OnPropertyChanged("txtDataValue1");
            }
            get
            {

                return _txtDataValue1;
            }
        }
        private string _txtTextDataValue1;
        public string txtTextDataValue1
        {
            set
            {
                _txtTextDataValue1 = value;
                OnPropertyChanged("txtTextDataValue1");
            }
            get
            {
                return _txtTextDataValue1;
            }
        }

        private bool _isValue2;
        public bool isValue2
        {
            set
            {
                _isValue2 = value;
                OnPropertyChanged("isValue2");
            }
            get
            {
                return _isValue2;
            }
        }
        private string _txtDataValue2;
        public string txtDataValue2
        {
            set
            {
                _txtDataValue2 = value;
                OnPropertyChanged("txtDataValue2");
            }
            get
            {
                return _txtDataValue2;
            }
        }
        private string _txtTextDataValue2;
        public string txtTextDataValue2
        {
            set
            {
                _txtTextDataValue2 = value;
                OnPropertyChanged("txtTextDataValue2");
            }
            get
            {
                return _txtTextDataValue2;
            }
        }
        private bool _isValue3;
        public bool isValue3
        {
            set
            {
                _isValue3 = value;
                OnPropertyChanged("isValue3");
            }
            get
            {
                return _isValue3;
            }
        }
        private string _txtDataValue3;
        public string txtDataValue3
        {
            set
            {
                _txtDataValue3 = value;
                OnPropertyChanged("txtDataValue3");
            }
            get
            {
                return _txtDataValue3;
            }
        }
        private string _txtTextDataValue3;
        public string txtTextDataValue3
        {
            set
            {
                _txtTextDataValue3 = value;
                OnPropertyChanged("txtTextDataValue3");
            }
            get
            {
                return _txtTextDataValue3;
            }
        }
        private bool _isValue4;
        public bool isValue4
        {
            set
            {
                _isValue4 = value;
                OnPropertyChanged("isValue4");
            }
            get
            {
                return _isValue4;
            }
        }
        private string _txtDataValue4;
        public string txtDataValue4
        {
            set
            {
                _txtDataValue4 = value;
                OnPropertyChanged("txtDataValue4");
            }
            get
            {
                return _txtDataValue4;
            }
        }
        private string _txtTextDataValue4;
        public string txtTextDataValue4
        {
            set
            {
                _txtTextDataValue4 = value;
                OnPropertyChanged("txtTextDataValue4");
            }
            get
            {
                return _txtTextDataValue4;
            }
        }
        private bool _isValue5;
        public bool isValue5
        {
            set
            {
                _isValue5 = value;
                OnPropertyChanged("isValue5");
            }
            get
            {
                return _isValue5;
            }
        }
        private string _txtDataValue5;
        public string txtDataValue5
        {
            set
            {
                _txtDataValue5 = value;
                OnPropertyChanged("txtDataValue5");
            }
            get
            {
                return _txtDataValue5;
            }
        }
        private string _txtTextDataValue5;
        public string txtTextDataValue5
        {
            set
            {
                _txtTextDataValue5 = value;
                OnPropertyChanged("txtTextDataValue5");
            }
            get
            {
                return _txtTextDataValue5;
            }
        }
        private bool _isValue6;
        public bool isValue6
        {
            set
            {
                _isValue6 = value;
                OnPropertyChanged("isValue6");
            }
            get
            {
                return _isValue6;
            }
        }
        private string _txtDataValue6;
        public string txtDataValue6
        {
            set
            {
                _txtDataValue6 = value;
                OnPropertyChanged("txtDataValue6");
            }
            get
            {
                return _txtDataValue6;
            }
        }
        private string _txtTextDataValue6;
        public string txtTextDataValue6
        {
            set
            {
                _txtTextDataValue6 = value;
                OnPropertyChanged("txtTextDataValue6");
            }
            get
            {
                return _txtTextDataValue6;
            }
        }

        /// <summary>
        /// Pie graph totals for the summary. BindingData sets them and uses "0.00" or "0%" when the
        /// graph has no value.
        /// </summary>
        private string _txtAmount;
        public string txtAmount
        {
            set
            {
                _txtAmount = value;
                OnPropertyChanged("txtAmount");
            }
            get
            {
                return _txtAmount;
            }
        }

        private string _txtNAVValue;
        public string txtNAVValue
        {
            set
            {
                _txtNAVValue = value;
                OnPropertyChanged("txtNAVValue");
            }
            get
            {
                return _txtNAVValue;
            }
        }

        private string _txtGainLoss;
        public string txtGainLoss
        {
            set
            {
                _txtGainLoss = value;
                OnPropertyChanged("txtGainLoss");
            }
            get
            {
                return _txtGainLoss;
            }
        }

        private Color _btnColor;
        public Color btnColor
        {
            set
            {
                _btnColor = value;
                OnPropertyChanged("btnColor");
            }
            get
            {
                return _btnColor;
            }
        }
        /// <summary>
        /// Reset to light gray, RGB 238, 238, 238, at the start of every BindingData call.
        /// </summary>
        private Color _colorbd;
        public Color colorbd
        {
            set
            {
                _colorbd = value;
                OnPropertyChanged("colorbd");
            }
            get
            {
                return _colorbd;
            }
        }

        /// <summary>
        /// Date shown with the graph: the graph's DateGraph when present, otherwise today's date.
        /// </summary>
        private string _txtDateNow;
        public string txtDateNow
        {
            set
            {
                _txtDateNow = value;
                OnPropertyChanged("txtDateNow");
            }
            get
            {
                return _txtDateNow;
            }
        }

        /// <summary>
        /// Records which holder the graph shows: an account number, or "All" when the all-accounts
        /// view has anything other than exactly one account.
        /// </summary>
        private string selectAccount;
        /// <summary>
        /// Guards OnAppearing so that, while the flag is set, a further appearance does not start
        /// Loading again.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Stores the passed data before InitializeComponent and AfterInitialForms, because
        /// AfterInitialForms picks the row's layout from _accountFund and _selectedFromMyAcc.
        /// Loading is called only after the picker row exists.
        /// </summary>
        public MyPortfolioContentView(GraphEntity graphAllUnit, AccountList accountFund, AccountEntity selectedFromMyAcc)
        {
            this._graphAllUnit = graphAllUnit;
            this._accountFund = accountFund;
            this._selectedFromMyAcc = selectedFromMyAcc;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            AfterInitialForms();
            Loading();

        }

        /// <summary>
        /// Builds the unit holder row in code and adds it to ContentLayout. The row is an
        /// AbsoluteLayout holding the entry, an account icon, a title label and the masked account
        /// number, stacked above a hidden ListView. It is async void with no await, so it runs to
        /// its end synchronously inside the constructor.
        /// </summary>
        private async void AfterInitialForms()
        {
            unitHolderEntryLayout = new AbsoluteLayout()
            {
                Margin = new Thickness(0, 8, 0, 0),
                BackgroundColor = Color.White,
                AutomationId = "ddl_unitholder_mutualfund",
                HeightRequest = 60
            };

            selectedUnitHolderLabel = new Custom.CustomLabel()
            {
                FontSize = 16,
                FontFamily = "DalviroCondensed",
                Margin = new Thickness(75, 0, 0, 0),
                IsEllipsize = true,
                AutomationId = "lbl_unitholder_mutualfund"
            };

            // Three layouts. With at most one account the entry has no drop-down icon, since there
            // is nothing to pick. With a holder passed in, the row shows that holder's masked
            // number. Otherwise it shows the all-accounts placeholder text. A null _accountFund
            // skips the first branch.
            if (_accountFund != null && _accountFund.Account.Count <= 1)
            {
                UnitHoderEntry = new Custom.SyrorelEntryLineColor()
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = false, // Account.Count <= 1
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    Margin = new Thickness(75, 0, 0, 0),
                    IconImageAutomationId = "ddl_unitholder_mutualfund"
                };
                // With zero accounts the masked label stays empty.
                if (_accountFund.Account.Count > 0)
                    selectedUnitHolderLabel.Text = Services.AccountUtils.GetTypeMaskAccount(_accountFund.Account[0].AccNo);
            }
            else
                if (_selectedFromMyAcc != null && !_selectedFromMyAcc.AccNo.IsNullOrEmpty())
            {
                UnitHoderEntry = new Custom.SyrorelEntryLineColor()
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = true,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
                    Margin = new Thickness(75, 0, 0, 0),
                    LabelAutomationId = "lbl_allunitholder_mutualfund"
                };
                // Only the masked form from GetTypeMaskAccount is displayed, never the raw account
                // number.
                selectedUnitHolderLabel.Text = Services.AccountUtils.GetTypeMaskAccount(_selectedFromMyAcc.AccNo);
                SelectedUnitHolder = _selectedFromMyAcc;
                OnPropertyChanged("SelectedUnitHolder");
            }
            else
            {
                UnitHoderEntry = new Custom.SyrorelEntryLineColor()
                {
                    IsEnableEntry = false,
                    IsVisibleIcon = true,
                    IsVisibleLine = false,
                    HeightRequestEntry = 60,
                    IconImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.big_utility_back.png"),
                    Text = BrasaRex.Resources.MutualFundResources.placeholder_all_account,
                    Margin = new Thickness(75, 0, 0, 0),
                    LabelAutomationId = "lbl_allunitholder_mutualfund"
                };
            }

            // One tap recognizer is shared by the entry, the icon and both labels, so a tap
            // anywhere on the row toggles the list.
            TapGestureRecognizer tgtrUnitHoderEntry = new TapGestureRecognizer();
            tgtrUnitHoderEntry.Tapped += UnitHolderEntry_Tapped;
            UnitHoderEntry.GestureRecognizers.Add(tgtrUnitHoderEntry);

            // Rectangle(0, 0, 1, 1) with SizeProportional fills the whole row. The icon below uses
            // absolute units, 57 by 29 at (10, 14), and the labels' left margin of 75 keeps their
            // text clear of it.
            unitHolderEntryLayout.Children.Add(UnitHoderEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            Image UnitHolderIconImage = new Image
            {
                Source = GetSmallAccountImage(),
                AutomationId = "img_mfaccount_mutualfund"
            };
            UnitHolderIconImage.GestureRecognizers.Add(tgtrUnitHoderEntry);
            unitHolderEntryLayout.Children.Add(UnitHolderIconImage, new Rectangle(10, 14, 57, 29), AbsoluteLayoutFlags.None);




            // Starts hidden. It is shown only while a concrete account is displayed, both here and
            // in ItemSelected.
            UnitHolderLabel = new Label()
            {
                FontSize = 12,
                FontFamily = "Thongterm-Bold",
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                IsVisible = false,
                Margin = new Thickness(75, 0, 0, 0),
                Text = BrasaRex.Resources.MutualFundResources.label_unit_holder,
                AutomationId = "lbl_unitholdertitle_mutualfund"
            };

            // Same conditions as the first two branches above: the cases where a concrete account
            // number is shown rather than the placeholder.
            if ((_accountFund != null && _accountFund.Account.Count <= 1) || (_selectedFromMyAcc != null && !_selectedFromMyAcc.AccNo.IsNullOrEmpty()))
            {
                CheckIsVisible("UnitHolderLabel", true);
            }

            UnitHolderLabel.GestureRecognizers.Add(tgtrUnitHoderEntry);
            unitHolderEntryLayout.Children.Add(UnitHolderLabel, new Rectangle(0, 10, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            selectedUnitHolderLabel.GestureRecognizers.Add(tgtrUnitHoderEntry);
            unitHolderEntryLayout.Children.Add(selectedUnitHolderLabel, new Rectangle(0, 26, 1, 27), AbsoluteLayoutFlags.WidthProportional);

            // Starts collapsed. A HeightRequest of 180 with RowHeight 60 shows three rows at once,
            // and the expand and collapse animations use 180 as the full height.
            UnitHoderListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                IsVisible = UnitHoderListExpanded,
                HeightRequest = 180,
                RowHeight = 60,
                BackgroundColor = (Color)Application.Current.Resources["WhiteGrayColor"],
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() => { return new UnitHolderSelectionRowViewCell(); }),
            };
            // Handles a pick. BindingData is not awaited, so the row text below may update before
            // the graph data arrives.
            UnitHoderListView.ItemSelected += (sender, e) =>
            {
                if (UnitHoderListView.SelectedItem != null)
                {
                    SelectedUnitHolder = UnitHoderListView.SelectedItem as AccountEntity;
                    OnPropertyChanged("SelectedUnitHolder");
                    BindingData();

                    // The placeholder is told apart by comparing AccNo with the localized
                    // all-accounts text. For the placeholder the entry shows that text and both
                    // labels hide. For a real account the entry text is cleared and the masked
                    // number appears under the title.
                    if (SelectedUnitHolder.AccNo == BrasaRex.Resources.MutualFundResources.placeholder_all_account)
                    {
                        UnitHoderEntry.Text = SelectedUnitHolder.AccNo;
                        CheckIsVisible("UnitHolderLabel", false);
                        CheckIsVisible("selectedUnitHolderLabel", false);
                    }
                    else
                    {
                        UnitHoderEntry.Text = "";
                        string textMask = Services.AccountUtils.GetTypeMaskAccount(SelectedUnitHolder.AccNo);
                        selectedUnitHolderLabel.Text = textMask;
                        CheckIsVisible("UnitHolderLabel", true);
                        CheckIsVisible("selectedUnitHolderLabel", true);
                    }

                    // Clearing SelectedItem raises ItemSelected again with null, which the check
                    // above ignores. It also lets the same row be picked again later.
                    UnitHoderListView.SelectedItem = null;
                    CollapseUnitHolderList();
                }
            };

            var unitHolderSelectLayout = new StackLayout()
            {
                Spacing = 0,
                Children =
                {
                    unitHolderEntryLayout,
                    UnitHoderListView
                }
            };

            ContentLayout.Children.Add(unitHolderSelectLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
        }

        /// <summary>
        /// Loads the holder accounts when none are held, then rebuilds the drop-down list.
        /// BindingData calls it without awaiting, so when _accountFund is already set it runs
        /// through synchronously; only the account call can suspend it. An error result shows a
        /// dialog and pops the modal page, while an exception shows a dialog only.
        /// </summary>
        private async void MyFundListLoadForm()
        {
            try
            {
                // The waiting sign is removed right after the call and again in catch, so a
                // failing call does not leave it on screen.
                Views.Custom.FullWaitingSign.ShowWaitingSign(Services.NavigationUtils.GetPage(this));
                if (_accountFund == null)
                {
                    _accountFund = await SAL.PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.MutualFund);
                }
                Views.Custom.FullWaitingSign.RemoveWaitingSign(Services.NavigationUtils.GetPage(this));

                if (_accountFund.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Services.ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _accountFund);
                        await Navigation.PopModalAsync();
                    });
                }
                else
                {
                    allUnitHolderList = _accountFund;
                    // With at most one account the list is not rebuilt. This line inverts the
                    // row's current IsEnabled value rather than setting a fixed one.
                    if (_accountFund.Account.Count <= 1)
                    {
                        unitHolderEntryLayout.IsEnabled = !(unitHolderEntryLayout.IsEnabled);
                    }
                    else
                    {
                        // The placeholder comes first with automation ids numbered 1, then every
                        // account numbered from 2; with three accounts the list has four rows, ids
                        // 1 to 4. The ids are written onto the account objects themselves, so the
                        // entries in _accountFund change too.
                        _accountFundAllUnit.Account = new List<AccountEntity>();
                        var accountAll = new AccountEntity()
                        {
                            AccNo = BrasaRex.Resources.MutualFundResources.placeholder_all_account,
                            AccType = AccountType.MutualFund,
                            AutomationIdSetLabelUnitHolder = "lbl_unitholder1_mutualfund",
                            AutomationIdSetDropDownUnitHolder = "ddl_unitholder1_mutualfund"
                        };
                        _accountFundAllUnit.Account.Add(accountAll);
                        var count = 1;
                        foreach (var item in _accountFund.Account)
                        {
                            count = count + 1;
                            var AutomationIdSetLabelUnitHolder = "lbl_unitholder" + count.ToString() + "_mutualfund";
                            var AutomationIdSetDropDownUnitHolder = "ddl_unitholder" + count.ToString() + "_mutualfund";
                            item.AutomationIdSetLabelUnitHolder = AutomationIdSetLabelUnitHolder;
                            item.AutomationIdSetDropDownUnitHolder = AutomationIdSetDropDownUnitHolder;
                            _accountFundAllUnit.Account.Add(item);
                        }
                        // Setting ItemsSource and the preselection touch the UI, so they are
                        // queued on the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UnitHoderListView.ItemsSource = _accountFundAllUnit.Account;

                            // A matching PreSelectedUnitHolder becomes the selection and the entry
                            // text is cleared. PreSelectedUnitHolder is then reset and the search
                            // stops at the first match.
                            if (PreSelectedUnitHolder != null)
                                foreach (var item in _accountFund.Account)
                                {
                                    if (item.AccNo == PreSelectedUnitHolder)
                                    {
                                        SelectedUnitHolder = item;
                                        OnPropertyChanged("SelectedUnitHolder");
                                        UnitHoderEntry.Text = "";
                                        PreSelectedUnitHolder = null;
                                        break;
                                    }
                                }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Views.Custom.FullWaitingSign.RemoveWaitingSign(Services.NavigationUtils.GetPage(this));
                Device.BeginInvokeOnMainThread(async () => await Services.ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex));
            }
        }

        /// <summary>
        /// Called through the OnTabBarItemAppearing interface. It sets isLoading before starting
        /// Loading on a thread-pool thread with Task.Run, so later appearances while the flag is
        /// set start nothing.
        /// </summary>
        public void OnAppearing()
        {
            if (isLoading == false)
            {
                if (isLoading)
                    return;

                isLoading = true;
                Task.Run(() => { return Loading(); });
            }

        }

        /// <summary>
        /// Runs on the main thread, so the waiting sign, the row and the list are all updated
        /// there.
        /// </summary>
        public void ReloadData()
        {
            // Same steps as MyFundListLoadForm, with two differences. The account call passes true
            // as its second argument, and a single account only ever disables the row. The catch
            // can await the dialog directly because this lambda already runs on the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    Views.Custom.FullWaitingSign.ShowWaitingSign(Services.NavigationUtils.GetPage(this));
                    if (_accountFund == null)
                    {
                        _accountFund = await SAL.PrinoMex.Current.Connection.ListAccountInquiryByAccType((int)AccountType.MutualFund, true);
                    }
                    Views.Custom.FullWaitingSign.RemoveWaitingSign(Services.NavigationUtils.GetPage(this));

                    if (_accountFund.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Services.ErrorUtils.ShowErrorDialog(Application.Current.MainPage, _accountFund);
                            await Navigation.PopModalAsync();
                        });
                    }
                    else
                    {
                        allUnitHolderList = _accountFund;
                        if (_accountFund.Account.Count <= 1)
                        {
                            if (unitHolderEntryLayout.IsEnabled)
                            {
                                unitHolderEntryLayout.IsEnabled = false;
                            }
                        }
                        else
                        {

                            // Built from a fresh list on each reload, so earlier entries are
                            // dropped rather than added twice. Ids are numbered as in
                            // MyFundListLoadForm, the placeholder 1 and the accounts from 2.
                            _accountFundAllUnit.Account = new List<AccountEntity>();
                            var accountAll = new AccountEntity()
                            {
                                AccNo = BrasaRex.Resources.MutualFundResources.placeholder_all_account,
                                AccType = AccountType.MutualFund,
                                AutomationIdSetLabelUnitHolder = "lbl_unitholder1_mutualfund",
                                AutomationIdSetDropDownUnitHolder = "ddl_unitholder1_mutualfund"
                            };
                            _accountFundAllUnit.Account.Add(accountAll);
                            var count = 1;
                            foreach (var item in _accountFund.Account)
                            {
                                count = count + 1;
                                var AutomationIdSetLabelUnitHolder = "lbl_unitholder" + count.ToString() + "_mutualfund";
                                var AutomationIdSetDropDownUnitHolder = "ddl_unitholder" + count.ToString() + "_mutualfund";
                                item.AutomationIdSetLabelUnitHolder = AutomationIdSetLabelUnitHolder;
                                item.AutomationIdSetDropDownUnitHolder = AutomationIdSetDropDownUnitHolder;
                                _accountFundAllUnit.Account.Add(item);
                            }
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                UnitHoderListView.ItemsSource = _accountFundAllUnit.Account;

                                if (PreSelectedUnitHolder != null)
                                    foreach (var item in _accountFund.Account)
                                    {
                                        if (item.AccNo == PreSelectedUnitHolder)
                                        {
                                            SelectedUnitHolder = item;
                                            OnPropertyChanged("SelectedUnitHolder");
                                            UnitHoderEntry.Text = "";
                                            PreSelectedUnitHolder = null;
                                            break;
                                        }
                                    }
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Views.Custom.FullWaitingSign.RemoveWaitingSign(Services.NavigationUtils.GetPage(this));
                    await Services.ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
                }


            });



        }

        /// <summary>
        /// Chooses the direction from UnitHoderListExpanded, which changes only when an animation
        /// finishes.
        /// </summary>
        public void UnitHolderEntry_Tapped(object sender, EventArgs e)
        {
            if (UnitHoderListExpanded)
                CollapseUnitHolderList();
            else
                ExpandUnitHolderList();
        }

        private void ExpandUnitHolderList()
        {
            if (!UnitHoderListExpanded)
            {

                // On Android with an OSVersionCode below 21, HeightRequest is set to -1 after
                // expanding. In Xamarin.Forms, -1 means no requested size.
                var cantScroll = Device.RuntimePlatform == Device.Android
                   && Convert.ToInt32(SAL.DeviceInfo.Current.OSVersionCode) < 21;

                // Starting from height 0 before showing the list makes it grow from nothing
                // instead of appearing at full size.
                UnitHoderListView.HeightRequest = 0;
                CheckIsVisible("UnitHoderListView", true);

                var animation = new Animation(
                    (d) => { UnitHoderListView.HeightRequest = d; },
                    0, 180);

                // Rate 16 and length 250 step the height from 0 to 180 in frames of about 16 ms
                // over 250 ms. The expanded flag is set only in the finished callback.
                animation.Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
                {
                    if (cantScroll)
                    {
                        UnitHoderListView.HeightRequest = -1;
                    }

                    UnitHoderListExpanded = true;
                });
            }
        }

        private void CollapseUnitHolderList()
        {
            if (UnitHoderListExpanded)
            {
                bool cantScroll = false;
                if (Device.RuntimePlatform == Device.Android)
                    cantScroll = Convert.ToInt32(SAL.DeviceInfo.Current.OSVersionCode) < 21;
                var animation = new Animation(
                   (d) => { UnitHoderListView.HeightRequest = d; },
                   180, 0);

                // The list is hidden and the flag cleared only when the animation ends, so the
                // list stays visible while it shrinks to 0.
                animation.Commit(this, "collapse", 16, 250, null, (arg1, arg2) =>
                {
                    CheckIsVisible("UnitHoderListView", false);
                    UnitHoderListExpanded = false;
                });
            }
        }

        /// <summary>
        /// Loads the graph for the current selection and fills the summary properties. A real
        /// account uses GetGraphByUnitHolder. The all-accounts entry, or no selection, reuses
        /// _graphAllUnit when it has a PieGraph and otherwise calls GetGraphLandingDataMain.
        /// Nothing is bound when the result has no PieGraph, but ClearGraph still runs in finally.
        /// </summary>
        private async void BindingData()
        {

            // Stays true unless SetupDataPie runs, so ClearGraph receives true when a call fails
            // or the graph has no PieGraph.
            Boolean countValue = true;
            colorbd = Color.FromRgb(238, 238, 238);
            try
            {
                // Any selection other than the placeholder gets a graph of its own, and the
                // waiting sign covers that call.
                if (SelectedUnitHolder != null && SelectedUnitHolder.AccNo.GetValueOrDefault("") != BrasaRex.Resources.MutualFundResources.placeholder_all_account)
                {
                    Views.Custom.FullWaitingSign.ShowWaitingSign(Services.NavigationUtils.GetPage(this));
                    _graph = await SAL.PrinoMex.Current.Connection.GetGraphByUnitHolder(SelectedUnitHolder.AccNo);
                    Views.Custom.FullWaitingSign.RemoveWaitingSign(Services.NavigationUtils.GetPage(this));
                    selectAccount = SelectedUnitHolder.AccNo;
                }
                else
                {
                    if (_graphAllUnit != null && _graphAllUnit.PieGraph != null)
                    {
                        _graph = _graphAllUnit;
                    }
                    else
                    {
                        Views.Custom.FullWaitingSign.ShowWaitingSign(Services.NavigationUtils.GetPage(this));
                        _graph = await SAL.PrinoMex.Current.Connection.GetGraphLandingDataMain();
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(Services.NavigationUtils.GetPage(this));

                    }

                    // For the all-accounts view, selectAccount names the account when there is
                    // exactly one. With zero or several accounts, or no account list, it is "All".
                    if (_accountFund != null && _accountFund.Account.Count == 1)
                    {
                        selectAccount = _accountFund.Account[0].AccNo;
                    }
                    else
                    {
                        selectAccount = "All";
                    }
                }

                if (_graph != null && _graph.PieGraph != null)
                {
                    // Rebuilds the list on every successful bind; with accounts already held, this
                    // makes no network call.
                    MyFundListLoadForm();
                    BindingGraph(_graph.PieGraph.UrlPieGraph);
                    System.IFormatProvider culture;

                    // Only the fallback date depends on the language; a DateGraph from the graph
                    // is shown as given.
                    if (SAL.PrinoMex.Current.Language == "th")
                    {
                        culture = theCultureInfoTH;
                    }
                    else
                    {
                        culture = theCultureInfo;
                    }

                    // With no DateGraph and a language other than "th", today's date is formatted
                    // with en-AU as a two-digit day, an abbreviated month name and a four-digit
                    // year.
                    txtDateNow = (!string.IsNullOrEmpty(_graph.PieGraph.DateGraph)) ? _graph.PieGraph.DateGraph : DateTime.Now.ToString("dd MMM yyyy", culture);

                    countValue = SetupDataPie();



                    // SetValuePercentPieGraph with 1 formats the amount and the gain or loss, and
                    // a missing value falls back to "0.00".
                    txtAmount = _graph.PieGraph.Amount.HasValue ? SetValuePercentPieGraph(_graph.PieGraph.Amount.Value, 1) : zeroset;
                    txtNAVValue = _graph.PieGraph.GainorLoss.HasValue ? SetValuePercentPieGraph(_graph.PieGraph.GainorLoss.Value, 1) : zeroset;
                    // Uses settingFormat plus "% ", so -3.456 shows as "3.46% " with no minus
                    // sign. A missing value shows "0%".
                    txtGainLoss = _graph.PieGraph.PercentGainorLoss.HasValue ? (string.Format(settingFormat, _graph.PieGraph.PercentGainorLoss.Value) + "% ") : zeropercent;

                    //PercentGainorLoss
                    BgGainLossPer();
                    DrawLayout();
                }


            }
            catch (Exception ex)
            {
                // Removes the waiting sign in case the failing call came between showing and
                // removing it.
                Views.Custom.FullWaitingSign.RemoveWaitingSign(Services.NavigationUtils.GetPage(this));
                Device.BeginInvokeOnMainThread(async () => await Services.ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex));
            }
            finally
            {
                // Runs after success, failure or a graph without PieGraph alike, with whatever
                // _graph holds at that point.
                ClearGraph(countValue, this._graph);
            }
        }
    }
}
