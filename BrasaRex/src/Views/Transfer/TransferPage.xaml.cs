/*
 * Runs a multi-step transfer flow on one page: choosing a source account, a destination, an
 * amount, and then confirming. The current step is held in _currentState, and _minimumState marks
 * the first step. The constructor stores its inputs, sets the amount format limits, builds or
 * parses a schedule, loads the XAML, adjusts the cross-border layout, and wires tap gestures and
 * MessagingCenter subscriptions. Account rendering, amount validation and creation of the
 * selection views are handed to the TransferPageCallback. The note and schedule pages report back
 * through "Note" and "Schedule" messages, which refresh the labels and the shared
 * PrinoMex.Current.isSchedule flag. Account selection views are created lazily and added to
 * PageLayout, replacing the curtain view.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Util;
using BrasaRex.Views.COOP;
using BrasaRex.Views.Common;
using BrasaRex.Views.RSPMutualFund;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer
{
    public partial class TransferPage : ContentPage
    {
        /// <summary>
        /// A page that starts with no accounts or amount chosen; the menu opens it this way.
        /// </summary>
        public TransferPage(string pageTitle, string backButtonLabel, TransferPageState previousPage, TransferPageState currentState, TransferPageCallback callback)
            : this(pageTitle, backButtonLabel, null, null, null, callback, currentState, previousPage)
        {
        }

        /// <summary>
        /// Everything before InitializeComponent sets only properties and the schedule; named
        /// controls such as entAmount, NumPad and the labels are used only after it, because the
        /// XAML creates them. minimumState is the step at which the back bar shows the caller's
        /// label instead of a generic back text.
        /// </summary>
        public TransferPage(
            // Common properties
            string pageTitle,
            string backButtonLabel,
            object fromAccount,
            object toAccount,
            string amount,
            TransferPageCallback callback,
            TransferPageState initialState = TransferPageState.SelectFromAccount,
            TransferPageState minimumState = TransferPageState.SelectFromAccount,
            string txtAmountHeader = null,
            // Options
            bool fixedToAccount = false,
            TransactionEntity crossborder = null,
            bool fixedFormAccount = false,
            bool isNewConfirm = false,
            TransactionEntity tranentity = null,
            bool rsp = false,
            DTO.RSPMutualFund.RSPMutualFundEntity scheduleRSP = null,
            TransferScheduleModel _scheduleRSP = null,
            RoboFundEntity fundinfoSMA = null)
        {
            PageTitle = pageTitle;
            BackButtonLabel = backButtonLabel;
            FromAccount = fromAccount;
            ToAccount = toAccount;
            _callback = callback;
            _currentState = initialState;
            _minimumState = minimumState;
            FixedToAccount = fixedToAccount;
            FixedFromAccount = fixedFormAccount;
            CrossBorder = crossborder;

            // The field is replaced only when an entity is passed, so a null argument leaves
            // tranEntity as it already is.
            if (tranentity != null)
            {
                tranEntity = tranentity;
            }

            // Amount starts as an empty string, so a later IsValidAmount(Amount) call gets ""
            // rather than null when no amount was given.
            Amount = "";
            if (!String.IsNullOrEmpty(amount))
            {
                Amount = amount;
            }

            // TxtEntryNumber is set only when an amount was passed; with a null or empty amount it
            // keeps whatever value it already has.
            if (!String.IsNullOrEmpty(amount))
            {
                TxtEntryNumber = amount;
            }
            
            // Comparing the header text to the resource string selects units mode. If the header
            // equals RedemChoice_UnitsAmount, the amount has no currency and up to 4 decimals,
            // e.g. 12.3456 units. Any other header, including null, gives THB with 2 decimals.
            if (txtAmountHeader == MutualFundResources.RedemChoice_UnitsAmount)
            {
                Currency = "";
                MaximumFractionDigits = 4;
            }
            else
            {
                MaximumFractionDigits = 2;
                Currency = "THB";
            }

            // The integer part is capped at 10 digits in both modes.
            MaximumIntegerDigits = 10;

            Note = null;

            this.isNewConfirm = isNewConfirm;

            // With rsp, the caller's schedule model is kept and its start and end dates are then
            // overwritten with dates parsed from scheduleRSP. Otherwise a fresh schedule of type
            // Now dated tomorrow is built.
            if ( rsp )
            {
                Schedule = _scheduleRSP;
                OldSchedule(scheduleRSP);
            }
            else
            {
                NewSchedule();
            }

            InitializeComponent();

            _fundinfoSMA = fundinfoSMA;
            //Begin: Defualt minsub entAmount
            if(_fundinfoSMA!= null)
            {
                // Prefills the amount with the fund's minimum subscription in N format under the
                // current culture. For example, RecMinSub 1000 with 2 fraction digits gives
                // "1,000.00" under an English culture. A zero or negative minimum leaves the field
                // untouched.
                if (_fundinfoSMA.RecMinSub > 0)
                {
                    entAmount.Text = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(_fundinfoSMA.RecMinSub));
                }
            }                    
            //End

            fundInfoEntity = ToAccount as MutualFundInfoEntity;
            // For a fund from the SMARTA_RECOMMEND_REC_ALL module, the number pad is disabled, so
            // the user cannot change the amount on this page.
            if (fundInfoEntity != null && fundInfoEntity.moduleCode == ModuleCode.SMARTA_RECOMMEND_REC_ALL)
            {
                NumPad.IsEnabled = false;
            }

            // The cross-border layout needs CrossBorder, a currency code, and either LocalAmount
            // or LocalAmountString; if any is missing, the normal amount panel stays as it is.
            if (CrossBorder != null)
            {
                if (CrossBorder.LocalCurrencyCode != null)
                {
                    if (CrossBorder.LocalAmount.HasValue || CrossBorder.LocalAmountString != null)
                    {
                        // This is a nullable comparison, so a null LocalAmount is not equal to 0.
                        // A LocalAmount of exactly 0 selects QRX mode, where the user types a
                        // local-currency amount with CurrencyExponent decimals. Any other value,
                        // including null with only a string present, goes to the fixed-amount
                        // branch.
                        if (CrossBorder.LocalAmount == 0)
                        {
                            IsQRXCrossBorder = true;
                            QRXAmount.IsVisible = true;
                            STAmount.IsVisible = false;
                            MaximumQRXFractionDigits = CrossBorder.CurrencyExponent;
                            LocalAmount = "";
                        }
                        else
                        {
                            STCrossBorder.IsVisible = true;
                            AmountPanel.IsVisible = false;
                            // The string form is preferred when present. For example, with
                            // LocalAmountString null and LocalAmount 250, the shown amount is
                            // "250".
                            LocalAmount = CrossBorder.LocalAmountString == null ? CrossBorder.LocalAmount.ToString() : CrossBorder.LocalAmountString.ToString();
                        }

                        LocalCurrencyCode = CrossBorder.LocalCurrencyCode;

                        
                        if (CrossBorder.FlagImagePath != null)
                        {
                            // FlagImagePath must be an absolute URI string, because the Uri
                            // constructor throws on a relative one.
                            FlagImagePath = ImageSource.FromUri(new Uri(CrossBorder.FlagImagePath));
                        }
                    }
                }
            }

            // The curtain is kept only when the flow starts on one of the two account selection
            // steps. _curtainRemoved records the removal so the selection view builders do not try
            // to remove it again.
            if ((initialState != TransferPageState.SelectFromAccount) && (initialState != TransferPageState.SelectToAccount))
            {
                PageLayout.Children.Remove(CurtainView);
                _curtainRemoved = true;
            }

            if (txtAmountHeader != null)
            {
                AmountHeaderLabel.Text = txtAmountHeader;
            }

            
            // Hides the platform navigation bar; the page uses its own BackNavigationBar label
            // instead.
            NavigationPage.SetHasNavigationBar(this, false);
            accountEntity = fromAccount as AccountEntity;

            // One recognizer is shared by the image, the default image and both labels, so a tap
            // anywhere on the source row runs FromAccountImage_Tapped.
            var fromTapGestureRecognizer = new TapGestureRecognizer();
            fromTapGestureRecognizer.Tapped += FromAccountImage_Tapped;
            FromAccountDefaultImage.GestureRecognizers.Add(fromTapGestureRecognizer);
            FromAccountImage.GestureRecognizers.Add(fromTapGestureRecognizer);
            FromAccountLabel.GestureRecognizers.Add(fromTapGestureRecognizer);
            FromAccountSmallLabel.GestureRecognizers.Add(fromTapGestureRecognizer);

            // On the new-wealth amount step without RSP, the fund selection image is shown and the
            // currency label is filled from the source account. With RSP, that image is hidden
            // instead.
            if (_currentState == TransferPageState.NewWealthEnterAmount && !rsp)
            {
                SelectAccImage.Source =
                ImageSource.FromResource("BrasaRex.Images.Transfer.MF_selectAcc.png");
                GetCurrencyAccountLabel(accountEntity);
            }
            else if (_currentState == TransferPageState.NewWealthEnterAmount && rsp && SelectAccImage.IsVisible)
            {
                SelectAccImage.IsVisible = false;
            }

            // Same arrangement as the source row: any part of the destination row triggers
            // ToAccountImage_Tapped.
            var toTapGestureRecognizer = new TapGestureRecognizer();
            toTapGestureRecognizer.Tapped += ToAccountImage_Tapped;
            ToAccountDefaultImage.GestureRecognizers.Add(toTapGestureRecognizer);
            ToAccountImage.GestureRecognizers.Add(toTapGestureRecognizer);
            ToAccountLabel.GestureRecognizers.Add(toTapGestureRecognizer);
            ToAccountSmallLabel.GestureRecognizers.Add(toTapGestureRecognizer);

            if ( ! rsp)
            { 
                // UpdateDisplay is queued on the main thread so it runs after the constructor
                // returns. In RSP mode it is not queued here.
                Device.BeginInvokeOnMainThread(UpdateDisplay);
            }

            // The note page sends a string. Storing it and refreshing the note icon and label is
            // all that happens here; the amount and accounts are unaffected.
            MessagingCenter.Subscribe<TransferNotePage, string>(this, "Note", (sender, arg) =>
            {
                Note = arg;
                UpdateNoteDisplay();
            });

            // A schedule chosen on TransferSchedulePage replaces the whole Schedule model, and
            // UpdateScheduleDisplay then refreshes the labels and the global schedule flag.
            MessagingCenter.Subscribe<TransferSchedulePage, TransferScheduleModel>(this, "Schedule", (sender, arg) =>
            {
                Schedule = arg;
                UpdateScheduleDisplay();
            });

            // All three schedule options start enabled. The global isSchedule flag is reset to
            // false until UpdateScheduleDisplay sets it from the current Schedule, even in RSP
            // mode where the passed schedule may be recurring.
            ScheduleNowEnabled = true;
            ScheduleOnceEnabled = true;
            ScheduleRecurringEnabled = true;
            PrinoMex.Current.isSchedule = false;

            //--clode when user phyment sucessful
            MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
            {
                // Removing the page has to happen on the UI thread, since the message may be sent
                // from any thread.
                Device.BeginInvokeOnMainThread(() =>
               {
                   Navigation.RemovePage(this);
               });
            });

            BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();
            MessagingCenter.Subscribe<AddRefCoopPage>(this, "FadeBack", (args) =>
            {
                // A "FadeBack" from AddRefCoopPage returns the flow to the destination selection
                // step.
                BackToState(TransferPageState.SelectToAccount);
            });
        }

        /// <summary>
        /// Selection data is reloaded only once the source selection view has been created, so an
        /// appearance before any selection view exists skips ReloadData.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (FromAccountSelectionView != null)
            {
                await ReloadData();
            }
        }

        private void NewSchedule()
        {
            // Start and end are both tomorrow. For example, a page opened on the 10th of a month
            // gets a Now schedule dated the 11th for both dates.
            var nowPlus1 = DateTime.Today.AddDays(1);
            Schedule = new TransferScheduleModel
            {
                RecurringType = RecurringType.Now,
                StartDate = nowPlus1,
                EndDate = nowPlus1
            };
        }

        /// <summary>
        /// Each date string must be exactly eight digits in year, month, day order, parsed with
        /// theCultureInfo. A string that does not parse leaves the matching Schedule date
        /// unchanged.
        /// </summary>
        private void OldSchedule(DTO.RSPMutualFund.RSPMutualFundEntity scheduleRSP)
        {
            if (DateTime.TryParseExact(scheduleRSP.StartDate, "yyyyMMdd",
                                           theCultureInfo, DateTimeStyles.None, out DateTime tempStartDate))
            {
                Schedule.StartDate = tempStartDate;
                
            }

            if (DateTime.TryParseExact(scheduleRSP.EndDate, "yyyyMMdd",
                                            theCultureInfo, DateTimeStyles.None, out DateTime tempEndDate))
            {
                Schedule.EndDate = tempEndDate;
            }
        }

        /// <summary>
        /// Bill alert payments use their own icon and label pair; every other case, including no
        /// transaction entity, uses the standard pair. A null or empty note shows the plain icon
        /// with "add note", and any other text shows the edited icon with "edit note".
        /// </summary>
        private void UpdateNoteDisplay()
        {
            if (tranEntity != null)
            {
                if (tranEntity.TransactionType == TransactionType.BillAlertPayment)
                {
                    if (String.IsNullOrEmpty(Note))
                    {
                        NoteIconImageBillAlert.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note.png");
                        NoteDetailLabelBillAlert.Text = TransferResources.transfer_label_add_note;
                    }
                    else
                    {
                        NoteIconImageBillAlert.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note_edited.png");
                        NoteDetailLabelBillAlert.Text = TransferResources.transfer_label_edit_note;
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(Note))
                    {
                        NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note.png");
                        NoteDetailLabel.Text = TransferResources.transfer_label_add_note;
                    }
                    else
                    {
                        NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note_edited.png");
                        NoteDetailLabel.Text = TransferResources.transfer_label_edit_note;
                    }
                }
            }
            else
            {
                if (String.IsNullOrEmpty(Note))
                {
                    NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note.png");
                    NoteDetailLabel.Text = TransferResources.transfer_label_add_note;
                }
                else
                {
                    NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note_edited.png");
                    NoteDetailLabel.Text = TransferResources.transfer_label_edit_note;
                }
            }
        }

        /// <summary>
        /// Mutual funds and other transfers are rendered differently. The fund branch has no Daily
        /// case, so a Daily schedule falls to the last branch and blanks both labels. The non-fund
        /// branch shows only the type name and date range for each recurring type.
        /// </summary>
        private void UpdateScheduleDisplay()
        {
            // The fund layout starts from the single-label view each time, so switching from
            // Monthly back to another type hides the two RSP labels again.
            if (IsMutualFund)
            {
                ScheduleDetailLabel.IsVisible = true;
                ScheduleEditStrack.IsVisible = false;
                rspScheduleDetailLabel.IsVisible = false;
                rspSubScheduleDetailLabel.IsVisible = false;
                if (Schedule.RecurringType == RecurringType.Now)
                {
                    ScheduleIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_schedule.png");
                }
                else
                {
                    ScheduleIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_schedule_edited.png");
                }
                if (Schedule.RecurringType == RecurringType.Now)
                {
                    ScheduleDetailLabel.Text = TransferResources.transfer_schedule_select;
                    ScheduleValueLabel.Text = "";
                }
                else if (Schedule.RecurringType == RecurringType.OneTimeSchedule)
                {
                    ScheduleDetailLabel.Text = TransferResources.schedule_recurring_one_time;
                    ScheduleValueLabel.Text = Schedule.StartDate.ToDateStringFormat();
                }
                else if (Schedule.RecurringType == RecurringType.Weekly)
                {
                    // The day name is looked up by matching Order to WeeklyDate in the master
                    // list. First throws if no entry matches, so WeeklyDate must be one of the
                    // listed orders.
                    string weeklyDateString = RSPMasterModel.Current.ListOfWeek.ListOfValues.First(r => r.Order == Schedule.WeeklyDate).ValueName.ToString();
                    ScheduleDetailLabel.Text = TransferResources.schedule_recurring_weekly + ", " + TransferResources.schedule_label_subrecurring + " " + weeklyDateString;
                    ScheduleValueLabel.Text = Schedule.StartDate.ToDateStringFormat() + " - " + Schedule.EndDate.ToDateStringFormat();
                }
                else if (Schedule.RecurringType == RecurringType.Monthly)
                {
                    // Monthly is the only case that swaps in the two RSP labels: a text line
                    // ending in the day value and a second line with its ordinal form from
                    // OrdinalNumbersUtils.
                    ScheduleDetailLabel.IsVisible = false;
                    ScheduleEditStrack.IsVisible = true;
                    rspScheduleDetailLabel.IsVisible = true;
                    rspSubScheduleDetailLabel.IsVisible = true;
                    // A null ValueName becomes an empty string before trimming, so the ordinal
                    // helper always gets a string.
                    var monthlyDateString = (RSPMasterModel.Current.ListOfMonth.ListOfValues.First(r => r.Order == Schedule.MonthlyDate).ValueName ?? "" ).Trim();
                    var ordinalNumber = OrdinalNumbersUtils.GetOrdinalNumbers($"{monthlyDateString}");
                    rspScheduleDetailLabel.Text = TransferResources.schedule_recurring_monthly + ", " + TransferResources.schedule_label_subrecurring + " " + monthlyDateString;
                    rspSubScheduleDetailLabel.Text = ordinalNumber;
                    ScheduleValueLabel.Text = Schedule.StartDate.ToDateStringFormat() + " - " + Schedule.EndDate.ToDateStringFormat();
                }
                else
                {
                    ScheduleDetailLabel.Text = "";
                    ScheduleValueLabel.Text = "";
                }
            }
            else
            {
                // For non-fund transfers every recurring type shows a type name, and all but
                // OneTimeSchedule also show a start-to-end date range.
                if (Schedule.RecurringType == RecurringType.Now)
                {
                    ScheduleIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_schedule.png");
                }
                else
                {
                    ScheduleIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_schedule_edited.png");
                }
                if (Schedule.RecurringType == RecurringType.Now)
                {
                    ScheduleDetailLabel.Text = TransferResources.transfer_schedule_select;
                    ScheduleValueLabel.Text = "";
                }
                else if (Schedule.RecurringType == RecurringType.OneTimeSchedule)
                {
                    ScheduleDetailLabel.Text = TransferResources.schedule_recurring_one_time;
                    ScheduleValueLabel.Text = Schedule.StartDate.ToDateStringFormat();
                }
                else if (Schedule.RecurringType == RecurringType.Daily)
                {
                    ScheduleDetailLabel.Text = TransferResources.schedule_recurring_daily;
                    ScheduleValueLabel.Text = Schedule.StartDate.ToDateStringFormat() + " - " + Schedule.EndDate.ToDateStringFormat();
                }
                else if (Schedule.RecurringType == RecurringType.Weekly)
                {
                    ScheduleDetailLabel.Text = TransferResources.schedule_recurring_weekly;
                    ScheduleValueLabel.Text = Schedule.StartDate.ToDateStringFormat() + " - " + Schedule.EndDate.ToDateStringFormat();
                }
                else if (Schedule.RecurringType == RecurringType.Monthly)
                {
                    ScheduleDetailLabel.Text = TransferResources.schedule_recurring_monthly;
                    ScheduleValueLabel.Text = Schedule.StartDate.ToDateStringFormat() + " - " + Schedule.EndDate.ToDateStringFormat();
                }
                else
                {
                    ScheduleDetailLabel.Text = "";
                    ScheduleValueLabel.Text = "";
                }

            }
            // The two conditions are complementary, so exactly one runs: the global flag is false
            // for Now and true for any other type.
            if (Schedule.RecurringType == RecurringType.Now)
            {
                PrinoMex.Current.isSchedule = false;
            }
            if (Schedule.RecurringType != RecurringType.Now)
            {
                PrinoMex.Current.isSchedule = true;
            }
        }

        private void UpdateFromAccountDisplay()
        {
            // Rendering of the source row is left to the callback; with no callback nothing is
            // updated.
            _callback?.UpdateFromAccountDisplay(FromAccountImage, FromAccountLabel, FromAccountSmallLabel,
                                                AvailableLabel, AvailableLabelQRX, FromAccount, FromAccountDefaultImage);
        }

        private void UpdateToAccountDisplay()
        {
            // The destination row is rendered by the callback; it also receives ToAccountImageUri
            // for the account image.
            _callback?.UpdateToAccountDisplay(ToAccountImage, ToAccountLabel, ToAccountSmallLabel, AvailableLabel,
                                              ToAccount, ToAccountDefaultImage, ToAccountImageUri);
        }

        /// <summary>
        /// This relies on the enum order of TransferPageState. Any step at or after
        /// SelectToAccount, or a fixed destination, shows the arrow and destination fields; earlier
        /// steps hide them.
        /// </summary>
        public void UpdateAccountSelectionPanelVisibility()
        {
            if (_currentState >= TransferPageState.SelectToAccount || FixedToAccount)
            {
                ArrowImage.IsVisible = true;
                ToAccountImage.IsVisible = true;
                ToAccountLabel.IsVisible = true;
                ToAccountSmallLabel.IsVisible = true;
            }
            else
            {
                ArrowImage.IsVisible = false;
                ToAccountImage.IsVisible = false;
                ToAccountLabel.IsVisible = false;
                ToAccountSmallLabel.IsVisible = false;
            }
        }

        /// <summary>
        /// The caller's back label is shown only at the minimum step, where going back leaves the
        /// page. Every later step shows the generic back text.
        /// </summary>
        private void UpdateBackNavigationBar()
        {
            if (_currentState == _minimumState)
            {
                BackNavigationBar.Text = BackButtonLabel;
            }
            else
            {
                BackNavigationBar.Text = StringResources.button_back;
            }
        }

        /// <summary>
        /// On EnterAmount, the local amount is validated in QRX mode and Amount otherwise. On the
        /// new-wealth step, the main button is disabled and a separate button is validated from
        /// entAmount.Text. Any later step is a confirm step: when isNewConfirm is set, the text
        /// depends on whether this is a bill alert payment and enablement comes from
        /// NextButtonEnabled; otherwise the button is simply enabled.
        /// </summary>
        public void UpdateNextButton()
        {
            if (_currentState == TransferPageState.EnterAmount)
            {
                NextButton.IsEnabled = IsQRXCrossBorder ? _callback.IsValidAmount(LocalAmount) : _callback.IsValidAmount(Amount);
                NextButton.Text = TransferResources.transfer_button_next;
            }
            else if (_currentState == TransferPageState.NewWealthEnterAmount)
            {
                NextButton.IsEnabled = false;
                NewWealthNextButton.IsEnabled = _callback.IsValidAmount(entAmount.Text);
                NewWealthNextButton.Text = TransferResources.transfer_button_next;
            }
            else
            {
                if (isNewConfirm)
                {
                    if (tranEntity != null)
                    {
                        if (tranEntity.TransactionType == TransactionType.BillAlertPayment)
                        {
                            NextButton.Text = BillAlertResources.preview_menu_payment;
                        }
                        else
                        {
                            NextButton.Text = StringResources.button_CONFIRM;
                        }
                    }
                    else
                    {
                        NextButton.Text = StringResources.button_CONFIRM;
                    }
                    NextButton.IsEnabled = NextButtonEnabled;
                }
                else
                {
                    NextButton.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// The flag goes to whichever button is active for the current step: NewWealthNextButton on
        /// the new-wealth amount step, NextButton everywhere else.
        /// </summary>
        public void SetNextButtonEnabled(bool enabled)
        {
            if (_currentState == TransferPageState.NewWealthEnterAmount)
            {
                NewWealthNextButton.IsEnabled = enabled;
            }
            else
            {
                NextButton.IsEnabled = enabled;
            }
        }

        /// <summary>
        /// The source selection view is built once and reused. It sits 240 units from the top, or
        /// 205 with the title hidden when the flow is on, or came from, the new-wealth amount step.
        /// </summary>
        private void PrepareFromAccountSelectionView()
        {
            if (FromAccountSelectionView == null)
            {
                FromAccountSelectionView = _callback?.CreateFromAccountSelectionView(new FromAccountSelectionViewCallback(this), FromAccount);
                FromAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);

                if (_currentState == TransferPageState.NewWealthEnterAmount ||
                    _lastState == TransferPageState.NewWealthEnterAmount)
                {
                    FromAccountSelectionView.Margin = new Thickness(0, 205, 0, 0);
                    PageTitleLabel.Opacity = 0;
                    PageTitleLabel.IsVisible = false;
                }

                if (!_curtainRemoved)
                {
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }
                // If the destination view already exists, the source view is inserted just before
                // the last child so the last child stays drawn above it. Otherwise it is appended
                // and fills the layout.
                if (ToAccountSelectionView != null && PageLayout.Children.Count > 0)
                {
                    AbsoluteLayout.SetLayoutBounds(FromAccountSelectionView, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(FromAccountSelectionView, AbsoluteLayoutFlags.SizeProportional);
                    PageLayout.Children.Insert(PageLayout.Children.Count - 1, FromAccountSelectionView);
                }
                else
                {
                    PageLayout.Children.Add(FromAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                }
                // Views that implement IAccountSelectionView are told loading has started right
                // after they are added.
                if (FromAccountSelectionView is IAccountSelectionView accountSelLoading)
                {
                    accountSelLoading.OnAccountSelectionLoading();
                }
            }
        }

        /// <summary>
        /// The destination view is also built once. It starts shifted one screen width to the
        /// right, which keeps it out of sight until its TranslationX is changed.
        /// </summary>
        private void PrepareToAccountSelectionView()
        {
            if (ToAccountSelectionView == null)
            {
                if (!_curtainRemoved)
                {
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }

                ToAccountSelectionView = _callback?.CreateToAccountSelectionView(new ToAccountSelectionViewCallback(this), ToAccount);
                ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
                ToAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);

                PageLayout.Children.Add(ToAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                if (ToAccountSelectionView is IAccountSelectionView accountSelLoading)
                {
                    accountSelLoading.OnAccountSelectionLoading();
                }
            }
        }
    }
}
