/*
 * Builds the step where the user chooses how a mutual fund sale or switch is redeemed (all units,
 * a Baht amount or a unit count) and can set up a recurring schedule. The constructor fills the
 * bound From and To display fields from the fund entity: fund to bank account for a sale, fund to
 * fund for a switch. For an existing schedule it loads that schedule before setup. The entry
 * handlers trim and reformat the typed amount, and they and the list selection drive UpdateNext,
 * which enables Next. Button_Clicked writes the chosen values into the fund entity, checks RSP
 * availability when editing, and hands off to SelectedRedeemBy_Clicked, while MSG_Close messages
 * from later pages remove this page from the stack.
 */
using BrasaRex.Constants;
using BrasaRex.DTO;
using BrasaRex.DTO.RSPMutualFund;
using BrasaRex.DTO.Transfer;
using BrasaRex.SyrorelMutualFundService;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.RSPMutualFeed;
using BrasaRex.Services;
using BrasaRex.Themes;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using AccountService;
using System.Threading.Tasks;
using BrasaRex.Views.Robo;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundRedemptionBy : ContentPage
    {


        /// <summary>
        /// Message key shared by this page's own close subscriptions and by the one placed on the
        /// switch-fund search page, so senders in the flow must use exactly this string.
        /// </summary>
        public const string MSG_Close = "CLOSE_MF_FLOW";
        /// <summary>
        /// Text shown in txtBy; BindData picks the sell wording for SellFund and the switch wording
        /// for every other transaction type.
        /// </summary>
        private string RedemptionSwitchBy { get; set; }
        /// <summary>
        /// For a sale the To fields describe the bank account, and for a switch they describe the
        /// target fund; in the shown branches the From fields describe the source fund.
        /// </summary>
        public string displayAccountTypeTo { get; set; }
        public string displayAccountNoTo { get; set; }
        public string displayAccountTypeFrom { get; set; }
        public string displayAccountNoFrom { get; set; }
        /// <summary>
        /// imageTo and imageFrom hold the specific bank or asset-company logo, and the Default pair
        /// holds the generic image; each branch builds both together.
        /// </summary>
        public Xamarin.Forms.Image imageTo { get; set; }
        public Xamarin.Forms.Image imageFrom { get; set; }
        public Xamarin.Forms.Image imageDefaultFrom { get; set; }
        public Xamarin.Forms.Image imageDefaultTo { get; set; }
        public string navVal { get; set; }
        public string riskLevelVal { get; set; }
        public string portfolioValueVal { get; set; }
        public string unitBLVal { get; set; }
        public string unitHolderVal { get; set; }
        public int setNumber { get; set; }
        public int setNumberRSP { get; set; }
        private RSPTranFunction RSPFunction = RSPTranFunction.Insert;
        public bool isUpdate;
        public bool isFirstUpdate;

        private string _headerCaption;

        const string fomatDec = "#,##0.0000";
        /// <summary>
        /// Raises PropertyChanged so a bound header picks up the caption set in the constructor.
        /// </summary>
        public string HeaderCaption
        {
            get { return _headerCaption; }
            set { _headerCaption = value; OnPropertyChanged("HeaderCaption"); }
        }



        /// <summary>
        /// The RSP schedule being edited, assigned only when the page opens with isEditRSP true and
        /// a non-null schedule.
        /// </summary>
        public RSPMutualFundEntity _schedule { get; set; }

        /// <summary>
        /// Fund entity passed in by the caller; Button_Clicked writes Amount, Unit, isSellAll,
        /// IsUpdateRSP and tranSubType into it.
        /// </summary>
        public MutualFundInfoEntity _funEntity { get; set; }
        public AccountEntity _accEntity { get; set; }
        public MutualFundInfoEntity _mutualFundInfoEntityTo { get; set; }
        private TransferPageCallback _callback = null;

        public ObservableCollection<string> TypeList { get; set; } = new ObservableCollection<string>();

        public ObservableCollection<string> TxtSetDataDateTime { get; set; } = new ObservableCollection<string> { };
        /// <summary>
        /// Rows of the redemption-type list; OnSelected toggles IsShowIcon and the label style on
        /// them and rebinds PickerRedemptionBy.
        /// </summary>
        public ObservableCollection<SelecetedEntityOfRedeemBy> SelecetedList { get; set; }
        /// <summary>
        /// Last tapped row; UpdateNext(false) resets it to null.
        /// </summary>
        public SelecetedEntityOfRedeemBy selected { get; set; }
        /// <summary>
        /// The chosen redemption mode. It decides how the entered text is trimmed and formatted,
        /// and which of Amount, Unit or isSellAll Button_Clicked sets.
        /// </summary>
        private TypeMutualFundRedemptionBy _typeMF;
        private string _txtntryNumber;
        public string TxtEntryNumber
        {
            get { return _txtntryNumber; }
            set
            {
                _txtntryNumber = value;
                OnPropertyChanged("TxtEntryNumber");
            }
        }

        public ResultEntity SuitExpire = new ResultEntity();
        public MFAOInfoEntity MFAOInfo = new MFAOInfoEntity();

        /// <summary>
        /// The format has three sections, positive;negative;zero, so a negative value loses its
        /// sign and zero shows as 0.00; settingFormat2 is the same with four decimals for units.
        /// </summary>
        private string settingFormat = "{0:#,##0.00;#,##0.00;0.00}";
        private string settingFormat2 = "{0:#,##0.0000;#,##0.0000;0.0000}";
        string AllOfUnits = MutualFundResources.RedemChoice_AllOfUnits;
        string BathAmount = MutualFundResources.RedemChoice_BathAmount;
        string UnitsAmount = MutualFundResources.RedemChoice_UnitsAmount;



        private string _UnitNumber;
        public string UnitNumber
        {
            get { return _UnitNumber; }
            set
            {
                _UnitNumber = value;
                OnPropertyChanged("UnitNumber");
            }
        }
        public TransferScheduleModel Schedule { get; set; }
        public DateTime MinDate { get; set; }
        public int RecurringPickerIndex { get; set; }
        public int WeeklyPickerIndex { get; set; }
        public int MonthlyPickerIndex { get; set; }
        public bool ScheduleNowEnabled { get; set; }
        public bool ScheduleOnceEnabled { get; set; }
        public bool ScheduleRecurringEnabled { get; set; }

        private bool _isNoDaily;
        private bool _isSubRecurring;

        public bool _isCheckchangeFirstRSP = true;

        public bool isScheduleEdit;

        public bool _isEditRSP = false;
        public bool _isCheckchangeRSP = false;
        public bool _RSPOneTimeEnabled = true;



        public bool _scheduleNowEnabled = false;

        public bool isEditRSPMutualFund = false;
        /// <summary>
        /// Both first-set flags are reset to isSetOne by Button_Clicked when isScheduleEdit is
        /// true.
        /// </summary>
        bool isFirstSetWeekly = true;
        bool isFirstSetMonthly = true;
        // The value both first-set flags take back when a schedule is being edited.
        bool isSetOne = true;

        /// <summary>
        /// Popped by BackToSelectType only when it is not null.
        /// </summary>
        private TransferPage page;

        private CultureInfo theCultureInfo = new CultureInfo("en-AU");

        /// <summary>
        /// BindData reads the _funEntity field rather than its argument, so the field must be
        /// assigned first. The UpdateNext call then disables Next, because TxtEntryNumber is still
        /// unset and counts as 0.
        /// </summary>
        public MutualFundRedemptionBy(MutualFundInfoEntity funEntity, RSPMutualFundEntity schedule = null, TransferScheduleModel _Schedule = null,bool isEditRSP = false)
        {
            InitializeComponent();

            _funEntity = funEntity;

            BindData(_funEntity);
            UpdateNext();
            NavigationPage.SetHasNavigationBar(this, false);
            if (funEntity != null)
            {
                // The recurring section starts visible only when editing an RSP;
                // TapGestureRecognizer_Tapped toggles it later.
                SetRecurring.IsVisible =isEditRSP;
                // The edit path needs both isEditRSP and a schedule; isEditRSP with a null
                // schedule takes the new-schedule branch while SetRecurring stays visible.
                if (isEditRSP && schedule != null)
                {
                    _schedule = schedule;
                    Schedule = _Schedule;
                    isEditRSPMutualFund = isEditRSP;
                    _isEditRSP = isEditRSP;
                    isUpdate = isEditRSP;
                    // OldSchedule runs before Schedule_SetUp here, just as NewSchedule does in the
                    // other branch, so setup always follows one of the two.
                    OldSchedule();
                    Schedule_SetUp();

                    if (funEntity.tranType == TransactionType.SellFund)
                    {
                        // Sale details are filled only when the fund carries a bank account;
                        // otherwise the caption and the display fields stay unset.
                        if (funEntity.accEntity != null)
                        {
                            _accEntity = funEntity.accEntity;
                            HeaderCaption = MutualFundResources.FundDetail;

                            displayAccountTypeFrom = funEntity.FundCode.GetValueOrDefault("").Trim();
                            // A Thai UI shows the Thai fund name with the English one as fallback,
                            // and any other language does the reverse.
                            displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? funEntity.FundNameTH.GetValueOrDefault(funEntity.FundNameEN.GetValueOrDefault("")).Trim()
                                : funEntity.FundNameEN.GetValueOrDefault(funEntity.FundNameTH.GetValueOrDefault("")).Trim();

                            imageFrom = new Image
                            {
                                Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany)
                            };
                            imageDefaultFrom = new Image
                            {
                                Source = MutualFundUtils.GetAssetCompImage("iconDefault")
                            };

                            var account = funEntity.accEntity;
                            displayAccountTypeTo = AccountUtils.GetDisplayAccountType(account).GetValueOrDefault("").Trim();
                            displayAccountNoTo = AccountUtils.GetTypeMaskAccount(account.AccNo);

                            // A non-empty nickname replaces the account-type label from
                            // AccountUtils.
                            if (!String.IsNullOrEmpty(account.AccNickName))
                            {
                                displayAccountTypeTo = account.AccNickName;
                            }

                            // When the account has no bank code, the logo lookup falls back to the
                            // same code used for imageDefaultTo.
                            imageTo = new Image
                            {
                                Source = MutualFundUtils.GetBankImage(account.BankCode.GetValueOrDefault("025"), false)
                            };

                            imageDefaultTo = new Image
                            {
                                Source = MutualFundUtils.GetBankImage("025", false)
                            };
                        }
                    }
                    else if (funEntity.tranType == TransactionType.SwitchFund)
                    {
                        // The target fund supplies the To fields, with the same language rule and
                        // asset-company images used for the source fund.
                        _mutualFundInfoEntityTo = _funEntity.mutualFundInfoEntityTo;

                        HeaderCaption = MutualFundResources.FundDetail;
                        displayAccountTypeFrom = funEntity.FundCode.GetValueOrDefault("").Trim();
                        displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? funEntity.FundNameTH.GetValueOrDefault(funEntity.FundNameEN.GetValueOrDefault("")).Trim()
                            : funEntity.FundNameEN.GetValueOrDefault(funEntity.FundNameTH.GetValueOrDefault("")).Trim();

                        imageFrom = new Image
                        {
                            Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany)
                        };
                        imageDefaultFrom = new Image
                        {
                            Source = MutualFundUtils.GetAssetCompImage("iconDefault")
                        };



                        displayAccountTypeTo = _mutualFundInfoEntityTo.FundCode.GetValueOrDefault("").Trim();
                        displayAccountNoTo = PrinoMex.Current.Language.ToUpper() == "TH" ? _mutualFundInfoEntityTo.FundNameTH.GetValueOrDefault(_mutualFundInfoEntityTo.FundNameEN.GetValueOrDefault("")).Trim()
                            : _mutualFundInfoEntityTo.FundNameEN.GetValueOrDefault(_mutualFundInfoEntityTo.FundNameTH.GetValueOrDefault("")).Trim();

                        imageTo = new Image
                        {
                            Source = MutualFundUtils.GetAssetCompImage(_mutualFundInfoEntityTo.AssetCompany)
                        };
                        imageDefaultTo = new Image
                        {
                            Source = MutualFundUtils.GetAssetCompImage("iconDefault")
                        };


                    }
                }
                else
                {
                    // New schedule: the display fields are filled exactly as in the edit branch,
                    // but no schedule or edit flags are stored.
                    NewSchedule();
                    Schedule_SetUp();
                    if (funEntity.tranType == TransactionType.SellFund)
                    {
                        if (funEntity.accEntity != null)
                        {
                            _accEntity = funEntity.accEntity;
                            HeaderCaption = MutualFundResources.FundDetail;

                            displayAccountTypeFrom = funEntity.FundCode.GetValueOrDefault("").Trim();
                            displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? funEntity.FundNameTH.GetValueOrDefault(funEntity.FundNameEN.GetValueOrDefault("")).Trim()
                                : funEntity.FundNameEN.GetValueOrDefault(funEntity.FundNameTH.GetValueOrDefault("")).Trim();

                            imageFrom = new Image
                            {
                                Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany)
                            };
                            imageDefaultFrom = new Image
                            {
                                Source = MutualFundUtils.GetAssetCompImage("iconDefault")
                            };

                            var account = funEntity.accEntity;
                            displayAccountTypeTo = AccountUtils.GetDisplayAccountType(account).GetValueOrDefault("").Trim();
                            displayAccountNoTo = AccountUtils.GetTypeMaskAccount(account.AccNo);

                            if (!String.IsNullOrEmpty(account.AccNickName))
                            {
                                displayAccountTypeTo = account.AccNickName;
                            }

                            imageTo = new Image
                            {
                                Source = MutualFundUtils.GetBankImage(account.BankCode.GetValueOrDefault("025"), false)
                            };
                            imageDefaultTo = new Image
                            {
                                Source = MutualFundUtils.GetBankImage("025", false)
                            };
                        }
                    }
                    else if (funEntity.tranType == TransactionType.SwitchFund)
                    {
                        // Switch details are filled only when a target fund is present.
                        if (funEntity.mutualFundInfoEntityTo != null)
                        {
                            _mutualFundInfoEntityTo = funEntity.mutualFundInfoEntityTo;

                            HeaderCaption = MutualFundResources.FundDetail;
                            displayAccountTypeFrom = funEntity.FundCode.GetValueOrDefault("").Trim();
                            displayAccountNoFrom = PrinoMex.Current.Language.ToUpper() == "TH" ? funEntity.FundNameTH.GetValueOrDefault(funEntity.FundNameEN.GetValueOrDefault("")).Trim()
                                : funEntity.FundNameEN.GetValueOrDefault(funEntity.FundNameTH.GetValueOrDefault("")).Trim();

                            imageFrom = new Image
                            {
                                Source = MutualFundUtils.GetAssetCompImage(funEntity.AssetCompany)
                            };
                            imageDefaultFrom = new Image
                            {
                                Source = MutualFundUtils.GetAssetCompImage("iconDefault")
                            };



                            displayAccountTypeTo = _mutualFundInfoEntityTo.FundCode.GetValueOrDefault("").Trim();
                            displayAccountNoTo = PrinoMex.Current.Language.ToUpper() == "TH" ? _mutualFundInfoEntityTo.FundNameTH.GetValueOrDefault(_mutualFundInfoEntityTo.FundNameEN.GetValueOrDefault("")).Trim()
                                : _mutualFundInfoEntityTo.FundNameEN.GetValueOrDefault(_mutualFundInfoEntityTo.FundNameTH.GetValueOrDefault("")).Trim();

                            imageTo = new Image
                            {
                                Source = MutualFundUtils.GetAssetCompImage(_mutualFundInfoEntityTo.AssetCompany)
                            };
                            imageDefaultTo = new Image
                            {
                                Source = MutualFundUtils.GetAssetCompImage("iconDefault")
                            };
                        }
                    }

                }
                // The binding context is set only when a fund entity was given, so the bindings
                // read the display fields filled above.
                BindingContext = this;
            }

        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance; SubscribeMessagingCenterClose unsubscribes first, so the
            // handlers do not pile up.
            SubscribeMessagingCenterClose();
        }
        #region HeaderBarEvent
        private void SyrorelTransactionHeaderView_BackButtonClicked(object sender, EventArgs e)
        {
            // Robo flows leave for a robo page instead of popping. The navigation runs in Task.Run
            // with its exceptions swallowed, and the return skips PopPage.
            if (_funEntity.IsRobo)
            {
                // IsInvestingSup picks the investing subscription page; otherwise the smart
                // advisor page opens.
                if (_funEntity.IsInvestingSup)
                {
                    Task.Run(new Func<Task>(async () =>
                    {
                        try
                        {
                            await RoboUtil.GoToRoboInvestingSubscriptionPage(this);
                        }
                        catch (Exception) { }
                        return;
                    }));
                }
                else
                {
                    Task.Run(new Func<Task>(async () =>
                    {
                        try
                        {
                            await RoboUtil.GoToSmartAdvisorPage(this);
                        }
                        catch (Exception) { }
                        return;
                    }));
                }
                return;
            }
            NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Only switch transactions react. The search page opened here is removed from the stack
        /// when an MSG_Close message is sent with sender type object.
        /// </summary>
        private async void SyrorelTransactionHeaderView_ToAccountImageClicked(object sender, EventArgs e)
        {
            if (_funEntity.tranType == TransactionType.SwitchFund)
            {
                var pageRedeemBy = new MutualFundSearchFundSwitchTransfer(_funEntity);

                MessagingCenter.Subscribe<object>(pageRedeemBy, MSG_Close, (s) => { pageRedeemBy.Navigation.RemovePage(pageRedeemBy); });
                await Navigation.PushAsync(pageRedeemBy);

            }
        }
        #endregion

        /// <summary>
        /// Copies the entered value into the fund entity by mode, then submits through
        /// SelectedRedeemBy_Clicked.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
        {

            // Example: in BathAmount mode with "500.00", Amount becomes 500 and Unit 0, and
            // UnitsAmount does the reverse. AllOfUnits leaves Amount and Unit as they were.
            if (_typeMF == TypeMutualFundRedemptionBy.BathAmount)
            {
                _funEntity.Amount = Convert.ToDouble(TxtEntryNumber);
                _funEntity.Unit = 0;
                _funEntity.isSellAll = false;
            }
            else if (_typeMF == TypeMutualFundRedemptionBy.UnitsAmount)
            {

                _funEntity.Unit = Convert.ToDouble(TxtEntryNumber);
                _funEntity.Amount = 0;
                _funEntity.isSellAll = false;

            }
            else if (_typeMF == TypeMutualFundRedemptionBy.AllOfUnits)
            {
                // isSellAll is set to true here; choosing another option later on this page sets
                // it back to false.
                _funEntity.isSellAll = true;
            }
            try
            {
                var button = sender as Button;
                // Next stays disabled while the submission runs. It is enabled again after
                // SelectedRedeemBy_Clicked returns or in the catch, but not on the downtime return
                // below.
                button.IsEnabled = false;
                if (isEditRSPMutualFund)
                {

                    // Editing an RSP requires CheckRSPDownTime to succeed. On error the user sees
                    // a notice, robo flows also pop the modal page, and the method returns without
                    // submitting.
                    var IsRSPMutualFundEdit = !(await PrinoMex.Current.Connection.CheckRSPDownTime()).IsError();
                    if (!IsRSPMutualFundEdit)
                    {
                        await DisplayAlert("", MutualFundResources.RSPMutualFundEditNotification, StringResources.error_button_ok);
                        if (_funEntity.IsRobo)
                        {

                            await Navigation.PopModalAsync();

                        }
                        return;
                    }

                    SelectedRedeemBy_Clicked(sender, e);

                }
                else
                {
                    // When updating, the IsUpdateRSP flag is set before the transaction is
                    // completed, so the confirmation page sees the updated entity.
                    if (isUpdate)
                    {
                        _funEntity.IsUpdateRSP = true;
                    }
                    // Every non-edit submission is marked EqualOrAboveMinimumBalance.
                    _funEntity.tranSubType = UIFundTransactionSubType.EqualOrAboveMinimumBalance;
                    if (isScheduleEdit)
                    {
                        // When a schedule is being edited, both the weekly and monthly first-set
                        // flags go back to isSetOne before submitting.
                        isFirstSetWeekly = isFirstSetMonthly = isSetOne;
                    }
                    // The transaction (a recurring one as an RSP insert or update) is completed by
                    // the page's own SelectedRedeemBy_Clicked, which goes on to the confirmation
                    // page.
                    SelectedRedeemBy_Clicked(sender, e);
                }
                button.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // The pattern check enables the control again only when the sender really is a
                // Button.
                if (sender is Button btn) { btn.IsEnabled = true; }
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }


        /// <summary>
        /// Unsubscribing first keeps a single handler per sender type. Each handler unsubscribes
        /// all three before removing the page, so one close message ends them all.
        /// </summary>
        private void SubscribeMessagingCenterClose()
        {
            UnsubscribeMessagingCenterClose();
            MessagingCenter.Subscribe<TransferPage>(this, MSG_Close, (s) => { UnsubscribeMessagingCenterClose(); Navigation.RemovePage(this); });
            MessagingCenter.Subscribe<WebViewPage>(this, MSG_Close, (s) => { UnsubscribeMessagingCenterClose(); Navigation.RemovePage(this); });

            MessagingCenter.Subscribe<MutualFundResult>(this, MSG_Close, (s) => { UnsubscribeMessagingCenterClose(); Navigation.RemovePage(this); });
        }

        private void UnsubscribeMessagingCenterClose()
        {
            MessagingCenter.Unsubscribe<TransferPage>(this, MSG_Close);
            MessagingCenter.Unsubscribe<WebViewPage>(this, MSG_Close);
            MessagingCenter.Unsubscribe<MutualFundResult>(this, MSG_Close);
        }




        /// <summary>
        /// Toggles the tapped row's highlight, clears the others and updates Next. The same code
        /// decides whether any choice is active.
        /// </summary>
        void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var _variable = sender as ListView;
                if (e.SelectedItem != null)
                {

                    selected = (SelecetedEntityOfRedeemBy)e.SelectedItem;
                    
                    int count = 0;
                    foreach (var item in SelecetedList)
                    {
                        // Example: rows A and B with A highlighted; tapping B clears A and
                        // highlights B, so count is 1. Tapping B again clears it, so count is 0.
                        if (selected.Type == item.Type)
                        {
                            item.IsShowIcon = !item.IsShowIcon;
                        }
                        else
                        {
                            item.IsShowIcon = false;
                        }
                        if (item.IsShowIcon) { count += 1; }

                        // Highlighted rows get the bold body style and the others the plain one.
                        item.LblStyle = item.IsShowIcon ? (Style)Application.Current.Resources["Style-Label-MainBodyBold"] : (Style)Application.Current.Resources["Style-Label-MainBody"];
                    }
                    // Setting ItemsSource to null and back makes the picker redraw the changed
                    // rows.
                    PickerRedemptionBy.ItemsSource = null;
                    PickerRedemptionBy.ItemsSource = SelecetedList;

                    // Clearing SelectedItem lets the same row be tapped again. The selection event
                    // this raises carries a null item, which the guard above ignores.
                    _variable.SelectedItem = null;
                    // With no row highlighted, UpdateNext(false) clears selected and leaves Next
                    // enabled only for a positive amount.
                    UpdateNext(count > 0);
                }
            }
            catch (Exception exShowView)
            {

            }
        }


        /// <summary>
        /// Sets the labels and dropdown from _funEntity, then disables Next until a choice or
        /// amount is made.
        /// </summary>
        private void BindData(MutualFundInfoEntity funEntity)
        {

            if (_funEntity.tranType == TransactionType.SellFund)
            {
                RedemptionSwitchBy = MutualFundResources.RedemptionBy;
            }
            else
            {
                RedemptionSwitchBy = MutualFundResources.SwitchBy;
            }
            SetDropdownList();
            txtBy.Text = RedemptionSwitchBy;
            specified.Text = MutualFundResources.specific_text;
            setDataDateTimeText.Text = MutualFundResources.SetDate;
            setDataDateTimeText.TextColor = Color.Black;
            UpdateNext(false);
        }

        /// <summary>
        /// Next is enabled when isActive is true or the entry parses above zero. Example: isActive
        /// false with "0.00" disables it, and "12.50" enables it. A false isActive also clears
        /// selected.
        /// </summary>
        private void UpdateNext(bool isActive = false)
        {
            if (!isActive) { selected = null; }
            // Empty or null text counts as 0; this local shadows the field of the same name.
            var _txtntryNumber = ExtentionStaticClass.IsNullOrEmpty(TxtEntryNumber) ? 0 : Convert.ToDouble(TxtEntryNumber);
            BtnNext.IsEnabled = (_txtntryNumber > 0 || isActive ? true : isActive);
        }

        public void BackToSelectType(object sender, EventArgs e)
        {
            if (page != null)
            {
                ExtentionStaticClass.PopPage(page);
            }
        }

        /// <summary>
        /// Caps the typed text and enables or disables Next. Commas are counted so that they do not
        /// use up the ten-digit allowance for the integer part.
        /// </summary>
        private void EntryNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                StringBuilder sentence = new StringBuilder();
                bool isDot = false;
                int LimitComma = 0;
                int lengthOtooh = 10;
                int number = 2;

                if (ExtentionStaticClass.IsNullOrEmpty(TxtEntryNumber)) { TxtEntryNumber = ""; }
                foreach (char c in TxtEntryNumber)
                {
                    if (c.Equals(','))
                        LimitComma += 1;
                    if (c.Equals('.'))
                        isDot = true;
                }
                var _input = TxtEntryNumber;

                // Example: "12345678901" in Baht mode has no dot or comma, so countLength is 10
                // and the text becomes "1234567890". "1,234,567,890" has three commas, so the
                // limit is 13 and it is kept.
                int countLength = LimitComma + lengthOtooh;
                // With a dot, Baht allows the dot plus two decimals and units allow the dot plus
                // four; with no commas the limits are 13 and 15.
                int countLengthIfDotOn = LimitComma + lengthOtooh + number + 1;

                int countLengthIfDotUnit = LimitComma + lengthOtooh + number + (number + 1);



                if (isDot)
                {
                    // The fraction is cut first: "123.456" becomes "123.45" in Baht mode, and
                    // "1.234567" becomes "1.2345" in units mode.
                    var splitWord = _input.Split('.');
                    // A trailing dot such as "12." gives an empty fraction and is kept as typed.
                    if (!ExtentionStaticClass.IsNullOrEmpty(splitWord[1]))
                    {
                        if (_typeMF == TypeMutualFundRedemptionBy.BathAmount)
                        {
                            if (splitWord[1].Length > number)
                            {
                                _input = splitWord[0] + "." + splitWord[1].Remove(number);
                            }
                        }
                        else if (_typeMF == TypeMutualFundRedemptionBy.UnitsAmount)
                        {
                            if (splitWord[1].Length > number + number)
                            {
                                _input = splitWord[0] + "." + splitWord[1].Remove(number + number);
                            }
                        }




                    }
                }

                // The length caps apply only to the Baht and units modes; in AllOfUnits mode the
                // text is left as typed.
                if (_typeMF == TypeMutualFundRedemptionBy.BathAmount)
                {
                    if (_input.Length > countLength && !isDot)
                    {
                        _input = _input.Remove(countLength);

                    }
                    else if (_input.Length > countLengthIfDotOn & isDot)
                    {
                        _input = _input.Remove(countLengthIfDotOn);

                    }

                }
                else if (_typeMF == TypeMutualFundRedemptionBy.UnitsAmount)
                {
                    if (_input.Length > countLength && !isDot)
                    {

                        _input = _input.Remove(countLength);

                    }
                    else if (_input.Length > (countLengthIfDotUnit) & isDot)
                    {
                        _input = _input.Remove(countLengthIfDotUnit);

                    }
                }


                // Writes the trimmed text back to the bound property.
                TxtEntryNumber = _input;

                // Empty text is treated as 0 only for the check below; the property keeps the
                // empty text.
                if (ExtentionStaticClass.IsNullOrEmpty(_input))
                {
                    _input = "0";
                }

                // AllOfUnits enables Next whatever the amount; the other modes need a value above
                // zero.
                if (Convert.ToDouble(_input) > 0 || _typeMF == TypeMutualFundRedemptionBy.AllOfUnits)
                {
                    UpdateNext(true);
                }
                else
                {
                    UpdateNext(false);
                }
            }
            catch (Exception exTextChanged)
            {
                // Text that does not parse, such as "1.2.3" whose fraction is too short to be cut,
                // ends up here and disables Next.
                BtnNext.IsEnabled = false;
            }



        }

        /// <summary>
        /// Clears the zero values that Unfocused writes, so typing starts on an empty entry.
        /// </summary>
        private void EntryNumber_Focused(object sender, FocusEventArgs e)
        {

            try
            {

                if (TxtEntryNumber == "0.00" || TxtEntryNumber == "0.0000")
                {
                    TxtEntryNumber = "";
                }



            }
            catch (Exception exFocus)
            {

            }


        }

        /// <summary>
        /// Reformats the entry for its mode when it loses focus. Empty text parses as 0 and becomes
        /// "0.00" or "0.0000". In AllOfUnits mode the text is untouched, and text that fails to
        /// parse is left as it is.
        /// </summary>
        private void EntryNumber_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {

                double number = 0;
                if (!ExtentionStaticClass.IsNullOrEmpty(TxtEntryNumber))
                {
                    number = Convert.ToDouble(TxtEntryNumber);
                }

                if (TxtEntryNumber == "" && _typeMF == TypeMutualFundRedemptionBy.BathAmount)
                {
                    TxtEntryNumber = string.Format(settingFormat, number);
                }
                else if (TxtEntryNumber == "" && _typeMF == TypeMutualFundRedemptionBy.UnitsAmount)
                {
                    TxtEntryNumber = string.Format(settingFormat2, number);
                }
                else if (_typeMF == TypeMutualFundRedemptionBy.BathAmount)
                {
                    // Example: "1234.5" becomes "1,234.50" in Baht mode and "1,234.5000" in units
                    // mode, using the current culture's separators.
                    TxtEntryNumber = string.Format(settingFormat, number);
                }
                else if (_typeMF == TypeMutualFundRedemptionBy.UnitsAmount)
                {
                    TxtEntryNumber = string.Format(settingFormat2, number);
                }

            }
            catch (Exception exUnfocus)
            {
            }
        }




        /// <summary>
        /// Toggles the recurring section only when CheckRSPDownTime succeeds; on error its message
        /// is shown and the visibility stays as it was.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var RSPIsOpent = await PrinoMex.Current.Connection.CheckRSPDownTime();
            if (RSPIsOpent.IsError())
            {
                await DisplayAlert("", RSPIsOpent.ErrorMessage, StringResources.error_button_ok);
                return;

            }
            if (!SetRecurring.IsVisible)
            {
                SetRecurring.IsVisible = true;
            }
            else
            {
                SetRecurring.IsVisible = false;
            }

        }
    }
}
