/*
 * Drives a multi-step transfer screen through the TransferPageState steps (SelectFromAccount,
 * SelectToAccount, EnterAmount, Preview), repositioning pointers, panels and buttons to match the
 * current step. The constructor stores the accounts, amount, states and flags, picks amount
 * precision and currency, builds the cross-border amount display, wires tap and MessagingCenter
 * handlers, then queues UpdateDisplay on the main thread. UpdateDisplay reads _currentState on
 * every call and lays out the page for that step. Account rendering, the from-account picker,
 * amount validation and amount submission are all handed to the THBTopUpTransferPageCallback
 * passed in. In the new-confirm preview, confirmation rows are built from tranEntity only after
 * the callback's submission has been awaited.
 */
using BrasaRex.DIGITALSIGNATURE;
using BrasaRex.DTO;
using BrasaRex.Model;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.SecondPwd;
using BrasaRex.Views.Transfer;
using BrasaRex.WCFBancassurance.CustomerProfile;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBTopUpTransferPage : ContentPage
    {
        public string BackButtonLabel { get; set; }
        public string PageTitle { get; set; }
        public object FromAccount { get; set; }
        public object ToAccount { get; set; }
        /// <summary>
        /// Entered amount kept as text; the setter raises change notification so bound views redraw
        /// it.
        /// </summary>
        public string Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }
        public string Currency
        {
            get { return _currency; }
            set
            {
                _currency = value;
                OnPropertyChanged("Currency");
            }
        }
        public string LocalAmount
        {
            get { return _localAmount; }
            set
            {
                _localAmount = value;
                OnPropertyChanged("LocalAmount");
            }
        }
        public string LocalCurrencyCode
        {
            get { return _localCurrencyCode; }
            set
            {
                _localCurrencyCode = value;
                OnPropertyChanged("LocalCurrencyCode");
            }
        }
        /// <summary>
        /// Besides storing the value, the setter copies it into the page's TransferAmountConverter
        /// resource, but only if that key exists and holds that type.
        /// </summary>
        public int MaximumFractionDigits
        {
            get { return _maximumFractionDigits; }
            set
            {
                _maximumFractionDigits = value;
                OnPropertyChanged("MaximumFractionDigits");
                if (Resources.ContainsKey("TransferAmountConverter"))
                {
                    TransferAmountConverter converter = Resources["TransferAmountConverter"] as TransferAmountConverter;
                    if (converter != null)
                    {
                        converter.MaximumFractionDigits = value;
                    }
                }
                // Re-raising Amount makes bindings run the converter again, so the shown amount is
                // reformatted with the new digit count.
                OnPropertyChanged("Amount");
            }
        }
        public int MaximumIntegerDigits { get; set; }
        public string Note { get; set; }
        private string _amount;
        private string SavedAmount;
        private string _currency;
        private string _localAmount;
        private string _localCurrencyCode;
        private int _maximumFractionDigits;
        /// <summary>
        /// Current step; its enum order matters, since UpdateAccountSelectionPanelVisibility
        /// compares it with &gt;=.
        /// </summary>
        private TransferPageState _currentState;
        /// <summary>
        /// Lowest step the page treats as its start; UpdateBackNavigationBar shows BackButtonLabel
        /// only when the current step equals it.
        /// </summary>
        public THBTopUpTransferPage.TransferPageState MinimumState
        {
            get { return _minimumState; }
        }
        private TransferPageState _minimumState;
        public THBTopUpTransferPage.TransferPageState CurrentState
        {
            get { return _currentState; }
        }
        /// <summary>
        /// Supplies account views, amount validation and amount submission; every display update
        /// goes through it.
        /// </summary>
        private THBTopUpTransferPageCallback _callback;
        /// <summary>
        /// Created once, on the first pass through SelectFromAccount; once set, OnAppearing also
        /// reloads data.
        /// </summary>
        private View FromAccountSelectionView;
        public Boolean FixedToAccount { get; set; }
        public Boolean FixedAmount{ get; set; }
        public Boolean FixedFromAccount { get; set; }
        public int? MaxLengthNote { get; set; }
        public EventHandler AmountHeaderLabelTapped;
        private string[] _availableAmounts;
        /// <summary>
        /// Assigning a new array rebuilds the amount selection view straight away.
        /// </summary>
        public string[] AvailableAmounts
        {
            get { return _availableAmounts; }
            set
            {
                _availableAmounts = value;
                UpdateAmountSelectionView();
            }
        }
        private bool _showEnterAmountButton;
        /// <summary>
        /// Like AvailableAmounts, changing this rebuilds the amount selection view.
        /// </summary>
        public bool ShowEnterAmountButton
        {
            get { return _showEnterAmountButton; }
            set
            {
                _showEnterAmountButton = value;
                UpdateAmountSelectionView();
            }
        }
        public bool ForceAllowChangeFromAccount { get; set; }
        public bool ErrorMessageShown { get; set; }
        /// <summary>
        /// Guards CurtainView so it is removed at most once, either by the constructor or by
        /// PrepareFromAccountSelectionView.
        /// </summary>
        private bool _curtainRemoved = false;

        public Boolean isNewConfirm { get; set; }
        public TransactionEntity tranEntity { get; set; }
        public TransactionEntity CrossBorder { get; set; }
        /// <summary>
        /// Read by UpdateNextButton only in new-confirm mode outside EnterAmount.
        /// </summary>
        public bool NextButtonEnabled { get; set; }
        public bool IsMutualFund { get; set; }
        public THBTopUpTransferPage(String pageTitle,
            String backButtonLabel,
            Object fromAccount,
            Object toAccount,
            String amount,
            THBTopUpTransferPageCallback callback,
            TransferPageState initialState = TransferPageState.SelectFromAccount,
            TransferPageState minimumState = TransferPageState.SelectFromAccount, string txtAmountHeader = null, Boolean fixedToAccount = false, TransactionEntity crossborder = null, Boolean fixedFormAccount = false)
        {
            this.PageTitle = pageTitle;
            this.BackButtonLabel = backButtonLabel;
            this.FromAccount = fromAccount;
            this.ToAccount = toAccount;
            _callback = callback;
            _currentState = initialState;
            _minimumState = minimumState;
            FixedToAccount = fixedToAccount;
            FixedFromAccount = fixedFormAccount;
            CrossBorder = crossborder;
            // Amount starts as an empty string and is replaced only by non-empty input, so a null
            // argument leaves it empty.
            Amount = "";
            if (!string.IsNullOrEmpty(amount))
            {
                Amount = amount;
            }

            // When the header text equals the mutual fund units label, the amount is a unit count:
            // four decimals and no currency; any other header gives two decimals in THB.
            if (txtAmountHeader == MutualFundResources.RedemChoice_UnitsAmount)
            {
                this.Currency = "";
                this.MaximumFractionDigits = 4;
            }
            else
            {
                this.MaximumFractionDigits = 2;
                this.Currency = "THB";
            }
            this.MaximumIntegerDigits = 10;
            this.Note = null;

            // Named XAML elements exist only after this call, so the element setup below must stay
            // after it.
            InitializeComponent();

            if (this.CrossBorder != null)
            {
                if (CrossBorder.LocalAmount != null && CrossBorder.LocalCurrencyCode != null)
                {
                    STAmount.IsVisible = false;
                    STCrossBorder.IsVisible = true;
                    LocalAmount = CrossBorder.LocalAmount.ToString();
                    LocalCurrencyCode = CrossBorder.LocalCurrencyCode;
                    // Either side reaching one million switches both amount labels to the resize
                    // style; for example, Amount "999999.99" with LocalAmount "1000000" still
                    // qualifies through the local side.
                    if ((Convert.ToDecimal(Amount) >= Convert.ToDecimal(1000000)) || (Convert.ToDecimal(LocalAmount) >= Convert.ToDecimal(1000000)))
                    {
                        CBAmountLabel.Style = (Style)Application.Current.Resources["Style-Label-CrossBorderAmountResize"];
                        CBCurrencyLabel.Margin = new Thickness(0, 4, 0, 0);
                        LocalAmountLabel.Style = (Style)Application.Current.Resources["Style-Label-CrossBorderAmountResize"];
                        LocalCurrencyCodeLabel.Margin = new Thickness(0, 4, 0, 0);
                    }
                }
            }

            // Starting at EnterAmount or Preview never runs PrepareFromAccountSelectionView, which
            // otherwise removes the curtain, so it is removed here.
            if (initialState != TransferPageState.SelectFromAccount && initialState != TransferPageState.SelectToAccount)
            {
                PageLayout.Children.Remove(CurtainView);
                _curtainRemoved = true;
            }

            if (txtAmountHeader != null)
            {
                this.AmountHeaderLabel.Text = txtAmountHeader;
            }

            NavigationPage.SetHasNavigationBar(this, false);

            // One recognizer is shared by the image and both labels, so tapping any of them runs
            // FromAccountImage_Tapped.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += FromAccountImage_Tapped;
            FromAccountImage.GestureRecognizers.Add(tapGestureRecognizer);
            FromAccountLabel.GestureRecognizers.Add(tapGestureRecognizer);
            FromAccountSmallLabel.GestureRecognizers.Add(tapGestureRecognizer);

            // Queued instead of called directly, so the first layout pass runs after the
            // constructor has returned.
            Device.BeginInvokeOnMainThread(UpdateDisplay);

            // A note sent from TransferNotePage replaces Note and switches the note icon and label
            // between the add and edit forms.
            MessagingCenter.Subscribe<TransferNotePage, string>(this, "Note", (sender, arg) =>
            {
                this.Note = arg;
                UpdateNoteDisplay();
            });

            // A "getcash-completed" message from any sender takes this page off the navigation
            // stack on the main thread.
            MessagingCenter.Subscribe<object>(this, "getcash-completed", (obj) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Navigation.RemovePage(this);
                });
            });

            BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();
        }
        /// <summary>
        /// The reload happens only once the from-account picker has been created, so a page that
        /// started past SelectFromAccount skips it.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (FromAccountSelectionView != null)
            {
                await ReloadData();
            }
        }

        /// <summary>
        /// Empty or null Note shows the add-note icon and text; any other value shows the edited
        /// icon and edit text.
        /// </summary>
        private void UpdateNoteDisplay()
        {
            if (String.IsNullOrEmpty(Note))
            {
                this.NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note.png");
                this.NoteDetailLabel.Text = TransferResources.transfer_label_add_note;
            }
            else
            {
                this.NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note_edited.png");
                this.NoteDetailLabel.Text = TransferResources.transfer_label_edit_note;
            }
        }
        /// <summary>
        /// Drawing is left to the callback; with no callback the from-account widgets stay as they
        /// are.
        /// </summary>
        private void UpdateFromAccountDisplay()
        {
            _callback?.UpdateFromAccountDisplay(FromAccountImage, FromAccountLabel, FromAccountSmallLabel, AvailableLabel, FromAccount);
        }
        /// <summary>
        /// Gets the same AvailableLabel as the from-account display, so whichever of the two runs
        /// last sets its content.
        /// </summary>
        private void UpdateToAccountDisplay()
        {
            _callback?.UpdateToAccountDisplay(ToAccountImage, ToAccountLabel, ToAccountSmallLabel, AvailableLabel, ToAccount);
        }

        /// <summary>
        /// To-account widgets appear from SelectToAccount onward in enum order, or at any step when
        /// the destination is fixed.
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
        /// In EnterAmount the button follows the callback's IsValidAmount check on the current
        /// text; outside it, new-confirm mode uses NextButtonEnabled, and otherwise the button is
        /// enabled and its text is left as it was.
        /// </summary>
        public void UpdateNextButton()
        {
            if (_currentState == TransferPageState.EnterAmount)
            {
                NextButton.IsEnabled = _callback.IsValidAmount(Amount);
                NextButton.Text = TransferResources.transfer_button_next;
            }
            else
            {
                if (isNewConfirm)
                {
                    NextButton.Text = StringResources.button_CONFIRM;
                    NextButton.IsEnabled = NextButtonEnabled;
                }
                else
                {
                    NextButton.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// The null check makes repeated calls harmless, so UpdateDisplay can call this every time
        /// it shows SelectFromAccount.
        /// </summary>
        private void PrepareFromAccountSelectionView()
        {
            if (FromAccountSelectionView != null) return;
            this.FromAccountSelectionView = _callback?.CreateFromAccountSelectionView(new FromAccountSelectionViewCallback(this), FromAccount);
            FromAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);
            if (!_curtainRemoved)
            {
                PageLayout.Children.Remove(CurtainView);
                _curtainRemoved = true;
            }
            // SizeProportional with width and height 1 stretches the picker to the full layout
            // size, while x and y stay absolute at 0.
            PageLayout.Children.Add(FromAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            // Pickers that implement IAccountSelectionView are told loading has begun as soon as
            // they are added.
            if (FromAccountSelectionView is IAccountSelectionView)
            {
                ((IAccountSelectionView)FromAccountSelectionView).OnAccountSelectionLoading();
            }
        }

        private async void UpdateDisplay()
        {
            UpdateBackNavigationBar();
            this.UpdateFromAccountDisplay();
            this.UpdateToAccountDisplay();
            if (this._currentState == TransferPageState.SelectFromAccount)
            {
                // On SelectFromAccount state, the FromAccount box pops up into place from the left side of the screen.
                Pointer.TranslationX = -BrasaRex.SAL.DeviceInfo.Current.ScreenWidth / 4;
                this.Pointer.IsVisible = true;
                this.YellowPointer.IsVisible = false;
                // The hidden yellow pointer is parked at the same offset, for example -100 on a
                // 400-wide screen, so both pointers start from one spot.
                this.YellowPointer.TranslationX = -BrasaRex.SAL.DeviceInfo.Current.ScreenWidth / 4;
            }
            else if (_currentState == TransferPageState.Preview)
            {
                this.Pointer.IsVisible = false;
                this.YellowPointer.IsVisible = false;
            }
            else
            {
                this.Pointer.IsVisible = false;
                this.YellowPointer.IsVisible = true;
            }
            UpdateAccountSelectionPanelVisibility();
            // Show or hide the BackgroundView and AccountSelectionPanel, based on whether the page is on SelectFromAccount or SelectToAccount.
            if (this._currentState == TransferPageState.SelectFromAccount || this._currentState == TransferPageState.SelectToAccount)
            {
                BackgroundView.TranslationY = 0;
                AccountSelectionPanel.TranslationY = 0;
                PageTitleLabel.Opacity = 1;
            }
            else
            {
                // Outside the two selection steps, the background and account panel move up 55
                // units and the title is hidden.
                BackgroundView.TranslationY = -55;
                AccountSelectionPanel.TranslationY = -55;
                PageTitleLabel.Opacity = 0;
            }
            // Show or hide panels
            if (this._currentState == TransferPageState.SelectFromAccount)
            {
                // Creates and adds the picker on the first visit, then shows it at its resting
                // position.
                PrepareFromAccountSelectionView();
                if (FromAccountSelectionView != null)
                {
                    FromAccountSelectionView.IsVisible = true;
                    FromAccountSelectionView.TranslationX = 0;
                }
            }
            else if (_currentState == TransferPageState.Preview)
            {
                if (this.isNewConfirm)
                {
                    PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;
                    ConfirmPanel.IsVisible = true;
                    LinePreview.IsVisible = false;
                    NoteIconLabel.IsVisible = false;
                    NoteIconImageWrapper.IsVisible = false;
                    NoteDetailLabel.IsVisible = false;
                    NextButton.Text = StringResources.button_CONFIRM;

                    // Awaited before the rows below are built, so they read tranEntity only after
                    // submission finishes.
                    await _callback?.OnAmountSubmitted(this, Amount);
                    // Clearing first keeps repeated preview passes from stacking duplicate rows.
                    ConfirmLayout.Children.Clear();

                    if (!string.IsNullOrEmpty(tranEntity.Ref1))
                        ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png", (System.Reflection.Assembly)null), TransferResources.scantopay_ref1, tranEntity.Ref1, null, 15, 0, false, null));
                    if (!string.IsNullOrEmpty(tranEntity.Ref2))
                    {
                        // For an e-donation whose Ref2 is "0", the second reference row is left
                        // out.
                        if (!(tranEntity.EDonation == true && tranEntity.Ref2 == "0"))
                        {
                            ConfirmLayout.Children.Add(new SYRORELConfirmView(null, TransferResources.scantopay_ref2, tranEntity.Ref2, null, 5, 0, false, null, false, 3, null, 30, 30, false, null));
                        }
                    }
                    // N2 gives two decimals with grouping; for example a fee of 1234.5 becomes
                    // "+1,234.50 THB" under an English culture.
                    ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png", (System.Reflection.Assembly)null), TransferResources.scantopay_Fee, string.Format("+{0} THB", $"{tranEntity.TransferFee:N2}"), null, 10, 0, false, null));

                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    this.UpdateBackNavigationBar();
                    this.UpdateNextButton();
                    // The waiting sign is removed only after the confirmation rows and buttons are
                    // in place.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                else
                {
                    PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Deferred so the panel heights are measured first; with a preview of 200
                        // and a panel of 100 the panel sits at 40, centred and then raised by 10.
                        AmountPanel.TranslationY = ((AmountPreviewPanel.Height - AmountPanel.Height) / 2) - 10;
                    });
                    // The number pad and amount selection move 100 units left while the preview
                    // shows.
                    NumPad.TranslationX = -100;
                    AmountSelectionView.TranslationX = -100;
                    AmountSelectionLabel.TranslationX = -100;
                }
            }
            // Runs for every step; in the new-confirm preview this is its second call, and it
            // gives the same result.
            UpdateNextButton();
        }
    }
}
