/*
 * Drives a multi-step currency-sell transfer screen whose layout follows a TransferPageState
 * value: choosing the source account, choosing the destination, entering an amount, and
 * previewing. The constructor stores the caller's accounts, callback and states, sets up optional
 * cross-border amount labels, wires tap gestures and message subscriptions, then queues
 * UpdateDisplay on the main thread. UpdateDisplay reads _currentState and shows, hides or slides
 * the header, pointer and subviews to match. The three subviews come from the callback, are built
 * lazily once and then reused. In the new-confirm preview it awaits the callback's amount
 * submission and rebuilds the confirmation rows from tranEntity.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Views.Dialog;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Pages;
using BrasaRex.Views.TravelCard;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcySellTransferPage : ContentPage
    {
        #region Fields

        /// <summary>
        /// Backing fields for the properties whose setters raise change notifications, so bound
        /// XAML labels refresh on each assignment.
        /// </summary>
        private string _amount;
        private string _currency;
        private string _localAmount;
        private string _localCurrencyCode;
        private int _maximumFractionDigits;

        private string SavedAmount;

        /// <summary>
        /// _currentState picks what UpdateDisplay shows; _minimumState is the step at which the
        /// back bar offers the caller's label instead of a generic back text.
        /// </summary>
        private TransferPageState _currentState;
        private TransferPageState _minimumState;

        /// <summary>
        /// Supplies every subview and renders both account panels; each Prepare method and the
        /// account display updates go through it.
        /// </summary>
        private CcySellTransferPageCallback _callback;

        /// <summary>
        /// Built on first need by the matching Prepare method and cached; null means not built yet,
        /// and OnAppearing treats a non-null ChoiceView as the sign that data can be reloaded.
        /// </summary>
        private View ChoiceView;
        private View ToAccountSelectionView;
        private View EnterAmountView;

        #endregion

        #region Properties

        public string BackButtonLabel { get; set; }
        public string PageTitle { get; set; }

        public object FromAccount { get; set; }

        public object ToAccount { get; set; }

        public String Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }
        public String CcyAmount { get; set; }

        public String Currency
        {
            get { return _currency; }
            set
            {
                _currency = value;
                OnPropertyChanged("Currency");
            }
        }

        public String LocalAmount
        {
            get { return _localAmount; }
            set
            {
                _localAmount = value;
                OnPropertyChanged("LocalAmount");
            }
        }

        public String LocalCurrencyCode
        {
            get { return _localCurrencyCode; }
            set
            {
                _localCurrencyCode = value;
                OnPropertyChanged("LocalCurrencyCode");
            }
        }

        /// <summary>
        /// Besides notifying, the setter pushes the digit count into the TransferAmountConverter
        /// resource and re-raises Amount so bound amount text is reformatted, e.g. going from 2 to
        /// 0 digits re-renders "12.50" through the converter.
        /// </summary>
        public int MaximumFractionDigits
        {
            get { return _maximumFractionDigits; }
            set
            {
                _maximumFractionDigits = value;

                OnPropertyChanged("MaximumFractionDigits");
                // Guarded lookup: a missing key, such as before InitializeComponent has loaded the
                // page's XAML resources, or a resource of another type is skipped rather than
                // throwing.
                if (Resources.ContainsKey("TransferAmountConverter"))
                {
                    var converter = Resources["TransferAmountConverter"] as TransferAmountConverter;
                    if (converter != null)
                    {
                        converter.MaximumFractionDigits = value;
                    }
                }

                OnPropertyChanged("Amount"); // Refresh the amount field
            }
        }

        public int MaximumIntegerDigits { get; set; }

        public String Note { get; set; }

        public TransferScheduleModel Schedule { get; set; }

        #endregion

        #region State Management

        /// <summary>
        /// Read-only views of the state fields; state only changes through the fields inside this
        /// class.
        /// </summary>
        public TransferPageState MinimumState { get { return _minimumState; } }
        public TransferPageState CurrentState { get { return _currentState; } }

        /// <summary>
        /// When true, the destination account panel is shown even while the page is still on the
        /// source-account step.
        /// </summary>
        public bool FixedToAccount { get; set; }

        public bool FixedAmount { get; set; }

        public bool FixedFromAccount { get; set; }

        public int? MaxLengthNote { get; set; }

        private string[] _availableAmounts;
        public string[] AvailableAmounts
        {
            get { return _availableAmounts; }
            set { _availableAmounts = value; }
        }

        private bool _showEnterAmountButton;
        public bool ShowEnterAmountButton
        {
            get { return _showEnterAmountButton; }
            set { _showEnterAmountButton = value; }
        }

        public bool ForceAllowChangeFromAccount { get; set; }

        public bool ErrorMessageShown { get; set; }
        public bool isNewConfirm { get; set; }
        public TransactionEntity tranEntity { get; set; }

        public TransactionEntity CrossBorder { get; set; }

        #endregion

        #region Button State

        public bool NextButtonEnabled { get; set; }
        public bool IsSellAll { get; set; }

        public decimal AmountValue { get; set; }
        public decimal CcyAmountValue { get; set; }

        #endregion
        #region UI Binding

        /// <summary>
        /// Makes sure CurtainView is removed from PageLayout only once, whether by the constructor
        /// or by whichever Prepare method runs first.
        /// </summary>
        private bool _curtainRemoved;

        public EventHandler AmountHeaderLabelTapped;

        #endregion

        #region Constructor

        /// <summary>
        /// The assignments below run before InitializeComponent, so they only touch fields and
        /// properties; anything that reads named XAML elements has to wait until after it.
        /// </summary>
        public CcySellTransferPage(string pageTitle, string backButtonLabel, object fromAccount, object toAccount, string amount, CcySellTransferPageCallback callback, TransferPageState initialState = TransferPageState.SelectFromAccount, TransferPageState minimumState = TransferPageState.SelectFromAccount, string txtAmountHeader = null, bool fixedToAccount = false, TransactionEntity crossborder = null)
        {
            this.PageTitle = pageTitle;
            this.BackButtonLabel = backButtonLabel;
            this.FromAccount = fromAccount;
            this.ToAccount = toAccount;
            _callback = callback;
            _currentState = initialState;
            _minimumState = minimumState;
            FixedToAccount = fixedToAccount;
            CrossBorder = crossborder;

            // Defaults: empty amount, THB currency, up to 10 integer and 2 fraction digits, and no
            // note.
            this.Amount = "";
            this.Currency = "THB";
            this.MaximumIntegerDigits = 10;
            this.MaximumFractionDigits = 2;
            this.Note = null;

            // The default schedule is an immediate transfer, with start and end dates both set to
            // tomorrow.
            var tomorrow = DateTime.Today.AddDays(1);
            this.Schedule = new TransferScheduleModel()
            {
                RecurringType = RecurringType.Now,
                StartDate = tomorrow,
                EndDate = tomorrow,
            };

            // Creates the named XAML elements (STAmount, PageLayout, CurtainView and the rest), so
            // every reference to them must come after this call.
            InitializeComponent();

            // The cross-border layout is used only when the entity carries both a local amount and
            // a local currency code; otherwise STAmount stays as it is.
            if (this.CrossBorder != null)
            {
                if (this.CrossBorder.LocalAmount.HasValue && this.CrossBorder.LocalCurrencyCode != null)
                {
                    this.STAmount.IsVisible = false;
                    this.STCrossBorder.IsVisible = true;
                    this.LocalAmount = this.CrossBorder.LocalAmount.ToString();
                    this.LocalCurrencyCode = this.CrossBorder.LocalCurrencyCode;
                    // Switches both amount labels to the smaller style once either value reaches
                    // 1,000,000. Amount is still "" at this point because the constructor has just
                    // set it, so an empty Amount is skipped rather than converted.
                    // LocalAmount comes from decimal.ToString, so it uses the current culture
                    // format.
                    if((!string.IsNullOrEmpty(this.Amount) && Convert.ToDecimal(this.Amount) >= Convert.ToDecimal(1000000)) || Convert.ToDecimal(this.LocalAmount) >= Convert.ToDecimal(1000000))
                    {
                        // The same resized style and 4-point top margin are applied to both
                        // amount/currency pairs so the two rows stay consistent; e.g. a
                        // LocalAmount of 1500000 triggers this.
                        this.CBAmountLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-CrossBorderAmountResize"];
                        this.CBCurrencyLabel.Margin = new Thickness(0, 4, 0, 0);

                        this.LocalAmountLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-CrossBorderAmountResize"];
                        this.LocalCurrencyCodeLabel.Margin = new Thickness(0, 4, 0, 0);
                    }

                }
            }

            // For a start at EnterAmount or Preview the curtain is removed at once; for the two
            // selection steps it stays until a Prepare method removes it.
            if (initialState != TransferPageState.SelectFromAccount && initialState != TransferPageState.SelectToAccount)
            {
                PageLayout.Children.Remove(CurtainView);
                _curtainRemoved = true;
            }

            NavigationPage.SetHasNavigationBar(this, false);

            // A single recognizer is shared by the image and both labels, so a tap on any of them
            // runs FromAccountImage_Tapped; the destination side below does the same with
            // ToAccountImage_Tapped.
            var backNavigationTapHandler = new TapGestureRecognizer();
            backNavigationTapHandler.Tapped += FromAccountImage_Tapped;
            FromAccountImage.GestureRecognizers.Add(backNavigationTapHandler);
            FromAccountLabel.GestureRecognizers.Add(backNavigationTapHandler);
            FromAccountSmallLabel.GestureRecognizers.Add(backNavigationTapHandler);

            var nextNavigationTapHandler = new TapGestureRecognizer();
            nextNavigationTapHandler.Tapped += ToAccountImage_Tapped;
            ToAccountImage.GestureRecognizers.Add(nextNavigationTapHandler);
            ToAccountLabel.GestureRecognizers.Add(nextNavigationTapHandler);
            ToAccountSmallLabel.GestureRecognizers.Add(nextNavigationTapHandler);

            // Queued rather than called, so the first layout pass runs after the constructor has
            // finished, including the message subscriptions below.
            Device.BeginInvokeOnMainThread(UpdateDisplay);

            // A note sent from TransferNotePage replaces Note and switches the note icon and text
            // between add and edit.
            Xamarin.Forms.MessagingCenter.Subscribe<TransferNotePage, string>(this, "Note",
                delegate (TransferNotePage sender, string arg)
                {
                    Note = arg;
                    UpdateNoteDisplay();
                });

            this.FixedFromAccount = false;

            // On "getcash-completed" the page removes itself from the navigation stack, marshalled
            // to the main thread because the message may arrive from any thread.
            Xamarin.Forms.MessagingCenter.Subscribe<object>(this, "getcash-completed", delegate (object obj)
            {
                Device.BeginInvokeOnMainThread(() => { 
                    Navigation.RemovePage(this); 
                });
            });

            BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();

        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// ReloadData runs only once the choice view exists, i.e. after the source-account step has
        /// been laid out at least once.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (this.ChoiceView != null)
            {
                await ReloadData();
            }
        }

        /// <summary>
        /// A null or empty Note shows the add-note icon and text; any other value shows the edited
        /// icon and edit text.
        /// </summary>
        private void UpdateNoteDisplay()
        {
            if (string.IsNullOrEmpty(Note))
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

        /// <summary>
        /// Rendering is delegated to the callback and skipped when there is none; both account
        /// updates receive AvailableLabel, so in UpdateDisplay the destination update, which runs
        /// second, gets the last write.
        /// </summary>
        private void UpdateFromAccountDisplay()
        {
            _callback?.UpdateFromAccountDisplay(FromAccountImage, FromAccountLabel, FromAccountSmallLabel, AvailableLabel, FromAccount);
        }

        private void UpdateToAccountDisplay()
        {
            _callback?.UpdateToAccountDisplay(ToAccountImage, ToAccountLabel, ToAccountSmallLabel, AvailableLabel, ToAccount);
        }

        /// <summary>
        /// Relies on the enum's declaration order: SelectToAccount and every state declared after
        /// it count as reached, which shows the arrow and destination elements.
        /// </summary>
        private void UpdateAccountSelectionPanelVisibility()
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
        /// On the minimum step the back bar shows the caller's label, since going back leaves the
        /// page; on later steps it shows the generic back text.
        /// </summary>
        private void UpdateBackNavigationBar()
        {
            if (_currentState == _minimumState)
            {
                BackNavigationBar.Text = BackButtonLabel;
            }
            else
            {
                BackNavigationBar.Text = TravelCardResources.card_apply_back;
            }
        }

        #endregion

        #region Layout Changes

        /// <summary>
        /// Creates the choice view at most once, offset 240 down like the other subviews, and drops
        /// the curtain if it is still there.
        /// </summary>
        private void PrepareChoiceView()
        {
            if (this.ChoiceView == null)
            {
                this.ChoiceView = _callback?.CreateChoiceView(new ChoiceViewSellCallback(this));
                this.ChoiceView.Margin = new Thickness(0, 240, 0, 0);

                if (!_curtainRemoved)
                {
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }

                // If the destination view was already added, the choice view is inserted just
                // before the last child; e.g. with 5 children it goes to index 4, keeping the
                // destination view last and so drawn on top.
                if (ToAccountSelectionView != null && PageLayout.Children.Count > 0)
                {
                    AbsoluteLayout.SetLayoutBounds(this.ChoiceView, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(this.ChoiceView, AbsoluteLayoutFlags.All);
                    PageLayout.Children.Insert(PageLayout.Children.Count - 1, this.ChoiceView);
                }
                else
                {
                    PageLayout.Children.Add(this.ChoiceView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
                }

                // Views that implement IAccountSelectionView are told to start loading as soon as
                // they are attached.
                if (this.ChoiceView is IAccountSelectionView)
                {
                    ((IAccountSelectionView)this.ChoiceView).OnAccountSelectionLoading();
                }
            }
        }

        /// <summary>
        /// The destination view receives FromAccount only at creation; because it is cached, later
        /// changes to FromAccount are not passed to a new view here.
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

                ToAccountSelectionView = _callback?.CreateToAccountSelectionView(new ToAccountSelectionViewCallback(this), FromAccount);
                // Parked one screen width to the right so it sits off-screen until UpdateDisplay
                // sets TranslationX to 0.
                ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
                ToAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);
                PageLayout.Children.Add(ToAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

                if (ToAccountSelectionView is IAccountSelectionView)
                {
                    ((IAccountSelectionView)ToAccountSelectionView).OnAccountSelectionLoading();
                }
            }
        }

        private void PrepareEnterAmountView()
        {
            if (EnterAmountView == null)
            {
                if (!_curtainRemoved)
                {
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }

                EnterAmountView = _callback?.CreateEnterAmountView(new EnterAmountViewCallback(this));
                // Also parked one screen width to the right when first added.
                EnterAmountView.TranslationX = DeviceInfo.Current.ScreenWidth;
                EnterAmountView.Margin = new Thickness(0, 240, 0, 0);
                PageLayout.Children.Add(EnterAmountView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
            }
        }

        #endregion

        #region Animations

        /// <summary>
        /// Refreshes the back bar and both account panels first, then positions the pointer, header
        /// and subviews for the current state.
        /// </summary>
        private async void UpdateDisplay()
        {
            UpdateBackNavigationBar();
            UpdateFromAccountDisplay();
            UpdateToAccountDisplay();

            // Pointer display change
            if (_currentState == TransferPageState.SelectFromAccount || _currentState == TransferPageState.EnterAmount)
            {
                // The pointer animates over 250 ms to a quarter screen width left of centre for
                // the source and amount steps, and jumps to a quarter right for the destination
                // step; e.g. a 400-wide screen gives -100 or +100.
                Pointer.TranslateTo(-DeviceInfo.Current.ScreenWidth / 4, 0, 250);
                Pointer.IsVisible = true;
            }
            else if(_currentState == TransferPageState.SelectToAccount)
            {
                Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                Pointer.IsVisible = true;
            }
            else
            {
                Pointer.IsVisible = false;
            }

            UpdateAccountSelectionPanelVisibility();


            // The selection steps show the full header; later steps lift the background and
            // account panel by 55 and hide the title.
            if(_currentState == TransferPageState.SelectFromAccount || _currentState == TransferPageState.SelectToAccount)
            {
                BackgroundView.TranslationY = 0;
                AccountSelectionPanel.TranslationY = 0;
                PageTitleLabel.Opacity = 1;
            }
            else
            {
                BackgroundView.TranslationY = -55;
                AccountSelectionPanel.TranslationY = -55;
                PageTitleLabel.Opacity = 0;
            }

            if (_currentState == TransferPageState.SelectFromAccount)
            {
                // The choice view is prepared before the destination view, so on a fresh page it
                // is added first and the destination view ends up above it.
                PrepareChoiceView();
                PrepareToAccountSelectionView();

                if (ChoiceView != null)
                {
                    ChoiceView.IsVisible = true;
                    ChoiceView.TranslationX =  0;
                }

                if (ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.IsVisible = true;
                    ToAccountSelectionView.Opacity = 1;
                    // Resets the destination view off-screen to the right, e.g. after going back
                    // from the destination step.
                    ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
                }
            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                // Only the destination view is prepared here; the choice view, if already built,
                // is hidden rather than removed so it can be shown again.
                PrepareToAccountSelectionView();

                if (ChoiceView != null)
                {
                    ChoiceView.IsVisible = false;
                    ChoiceView.TranslationX = 0;
                }
                if (ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.IsVisible = true;
                    ToAccountSelectionView.Opacity = 1;
                    ToAccountSelectionView.TranslationX = 0;
                }
            
            }
            else if (_currentState == TransferPageState.EnterAmount)
            {
                PrepareEnterAmountView();
            }
            else if (_currentState == TransferPageState.Preview)
            {
                // In the new-confirm preview the callback's amount submission is awaited with both
                // amount values before the confirmation rows are built from tranEntity.
                if (isNewConfirm)
                {             
                    PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;
                    ConfirmPanel.IsVisible = true;
                    NoteIconLabel.IsVisible = false;
                    NoteIconImageWrapper.IsVisible = false;
                    NoteDetailLabel.IsVisible = false;

                    await _callback?.OnAmountSubmitted(this, AmountValue,CcyAmountValue);
                    // Cleared first so that showing the preview again does not stack duplicate
                    // confirmation rows.
                    ConfirmLayout.Children.Clear();
                    if (!string.IsNullOrEmpty(tranEntity.Ref1))
                    {
                        this.ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), TransferResources.scantopay_ref1, tranEntity.Ref1, null, 15));
                    }
                    if (!string.IsNullOrEmpty(tranEntity.Ref2))
                    {
                        // The Ref2 row is skipped only when the entity is an e-donation whose Ref2
                        // is "0"; any other non-empty Ref2 is shown.
                        if(!(tranEntity.EDonation == true && tranEntity.Ref2 == "0"))
                        {
                            this.ConfirmLayout.Children.Add(new SYRORELConfirmView(null, TransferResources.scantopay_ref2, tranEntity.Ref2, null, 5));
                        }
                    }
                    // The fee row is always added, formatted with N2 in the current culture; e.g.
                    // a fee of 1234.5 shows as "+1,234.50 THB" under an English culture.
                    this.ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.scantopay_Fee, string.Format("+{0} THB", string.Format("{0:N2}", tranEntity.TransferFee)), null, 10));


                    // Account panels and back bar are refreshed again after the awaited
                    // submission, and then the full-screen waiting sign is removed.
                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();
                    BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                }
                else
                {
                    PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;
                    // Queued so the heights are read after the preview panel, just made visible,
                    // has had a chance to lay out; e.g. heights of 200 and 100 give a TranslationY
                    // of 40.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;
                    });
                }
            }
        }

        #endregion

    }
}
