/*
 * A Xamarin.Forms page that steps a user through a withdrawal-style transfer: picking a source
 * account, then a destination account, then an amount. It keeps the entered amount, currency and
 * precision in properties that raise change notifications for the XAML bindings. Account
 * rendering, amount validation and the creation of the choice and destination selection views are
 * all handed to a THBWithdrawTransferPageCallback. The current and minimum TransferPageState
 * decide which account controls show, the back label and the next button. A placeholder curtain
 * view is removed once, either at construction or when the first selection view is added.
 */
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Views.Transfer;
using System.Net.Http;
using System.Net.Http.Formatting;
using Newtonsoft.Json.Linq;
using static BrasaRex.Resources.TransferResources;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBWithdrawTransferPage : ContentPage
    {
        public string BackButtonLabel { get; set; }
        public string PageTitle { get; set; }
        public object FromAccount { get; set; }
        public object ToAccount { get; set; }

        /// <summary>
        /// Starts as null, but the constructor always sets it to at least an empty string before
        /// InitializeComponent.
        /// </summary>
        private string _amount = null;
        public string Amount
        {
            get => _amount;
            set
            {
                _amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }

        private string _currency;
        public string Currency
        {
            get => _currency;
            set
            {
                _currency = value;
                OnPropertyChanged(nameof(Currency));
            }
        }

        private string _localAmount;
        public string LocalAmount
        {
            get => _localAmount;
            set
            {
                _localAmount = value;
                OnPropertyChanged(nameof(LocalAmount));
            }
        }

        private string _localCurrencyCode;
        public string LocalCurrencyCode
        {
            get => _localCurrencyCode;
            set
            {
                _localCurrencyCode = value;
                OnPropertyChanged(nameof(LocalCurrencyCode));
            }
        }

        /// <summary>
        /// Number of decimals allowed in the amount: 4 for unit amounts and 2 for THB, as chosen in
        /// the constructor.
        /// </summary>
        private int _maximumFractionDigits;
        public int MaximumFractionDigits
        {
            get => _maximumFractionDigits;
            set
            {
                _maximumFractionDigits = value;
                OnPropertyChanged(nameof(MaximumFractionDigits));
                // The ContainsKey and null checks let this setter run when the converter is
                // absent, as when the constructor sets it before InitializeComponent has loaded
                // the page's XAML resources.
                if (Resources.ContainsKey("TransferAmountConverter"))
                {
                    var converter = Resources["TransferAmountConverter"] as TransferAmountConverter;
                    if (converter != null)
                    {
                        converter.MaximumFractionDigits = value;
                    }
                }
                // Raising Amount makes its bindings convert the same text again under the new
                // precision.
                OnPropertyChanged(nameof(Amount));
            }
        }

        public int MaximumIntegerDigits { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// Lowest step of the flow; when the current state equals it, the back bar shows
        /// BackButtonLabel instead of the generic back text.
        /// </summary>
        private TransferPageState _minimumState;
        public TransferPageState MinimumState => _minimumState;

        /// <summary>
        /// Compared with &gt;= against TransferPageState.EnterAmount, so the order of the enum
        /// values decides which controls are visible.
        /// </summary>
        private TransferPageState _currentState;
        public TransferPageState CurrentState => _currentState;

        public bool FixedToAccount { get; set; }
        public bool FixedAmount { get; set; }
        public bool FixedFromAccount { get; set; }
        public int? MaxLengthNote { get; set; }

        string SavedAmount;
        private THBWithdrawTransferPageCallback _callback = null;

        /// <summary>
        /// Every assignment rebuilds the amount selection view, even when the same array is
        /// assigned again.
        /// </summary>
        private string[] _availableAmounts;
        public string[] AvailableAmounts
        {
            get => _availableAmounts;
            set
            {
                _availableAmounts = value;
                UpdateAmountSelectionView();
            }
        }

        /// <summary>
        /// Like AvailableAmounts, each assignment rebuilds the amount selection view.
        /// </summary>
        private bool _showEnterAmountButton = false;
        public bool ShowEnterAmountButton
        {
            get => _showEnterAmountButton;
            set
            {
                _showEnterAmountButton = value;
                UpdateAmountSelectionView();
            }
        }

        public bool ForceAllowChangeFromAccount { get; set; }
        public bool ErrorMessageShown { get; set; }
        public bool isNewConfirm { get; set; }
        public TransactionEntity tranEntity { get; set; }

        public TransactionEntity CrossBorder { get; set; }

        public bool NextButtonEnabled { get; set; }
        public bool IsTransferOutAll { get; set; }

        /// <summary>
        /// Both views are created lazily, at most once each; a non-null ChoiceView also enables
        /// reloading in OnAppearing.
        /// </summary>
        View ChoiceView, ToAccountSelectionView;

        /// <summary>
        /// Guards CurtainView against being removed twice, since the constructor and both Prepare
        /// methods can each remove it.
        /// </summary>
        private bool _curtainRemoved = false;

        /// <summary>
        /// The parameter fixedFormAccount is stored in FixedFromAccount.
        /// </summary>
        public THBWithdrawTransferPage(
            string pageTitle,
			string backButtonLabel,
            object fromAccount,
            object toAccount,
			string amount,
            THBWithdrawTransferPageCallback callback,
            TransferPageState initialState = TransferPageState.SelectFromAccount,
            TransferPageState minimumState = TransferPageState.SelectFromAccount,
            string txtAmountHeader = null,
            bool fixedToAccount = false,
            TransactionEntity crossborder = null,
            bool fixedFormAccount = false)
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

            // A null or empty amount both leave Amount as an empty string.
            Amount = "";
            if (!string.IsNullOrEmpty(amount))
            {
                Amount = amount;
            }

            // A unit-based header (the mutual fund units text) drops the currency and allows 4
            // decimals; any other header, or none, gives THB with 2 decimals.
            if (txtAmountHeader == BrasaRex.Resources.MutualFundResources.RedemChoice_UnitsAmount)
            {
                Currency = "";
                MaximumFractionDigits = 4;
            }
            else
            {
                MaximumFractionDigits = 2;
                Currency = "THB";
            }
            MaximumIntegerDigits = 10;

            Note = null;

            // Named XAML elements used below exist only after this call, so the code that touches
            // them must stay after it.
            InitializeComponent();

            if(CrossBorder != null )
            {
                // Cross-border data is shown only when both the local amount and its currency code
                // are present; the plain amount block is then hidden.
                if(CrossBorder.LocalAmount != null && CrossBorder.LocalCurrencyCode != null)
                {
                    STAmount.IsVisible = false;
                    STCrossBorder.IsVisible = true;
                    LocalAmount = CrossBorder.LocalAmount.ToString();
                    LocalCurrencyCode = CrossBorder.LocalCurrencyCode;
                    // Large values get a resized label style, e.g. an Amount of "1500000" or a
                    // local amount of 1000000 both reach this branch, while 999999.99 does not.
                    if (Convert.ToDecimal(Amount) >= Convert.ToDecimal(1000000) || Convert.ToDecimal(LocalAmount) >= Convert.ToDecimal(1000000))
                    {
                        CBAmountLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-CrossBorderAmountResize"];
                        CBCurrencyLabel.Margin = new Thickness(0, 4, 0, 0);
                        LocalAmountLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-CrossBorderAmountResize"];
                        LocalCurrencyCodeLabel.Margin = new Thickness(0, 4, 0, 0);
                    }
                }
            }
            

            // Starting past both account selection steps means no selection view will cover the
            // layout, so the curtain is removed at once.
            if (initialState != TransferPageState.SelectFromAccount
                && initialState != TransferPageState.SelectToAccount)
            {
                PageLayout.Children.Remove(CurtainView);
                _curtainRemoved = true;
            }

            if (txtAmountHeader != null)
            {
                AmountHeaderLabel.Text = txtAmountHeader;
            }

            // The system navigation bar is hidden; BackNavigationBar serves as the page's own back
            // control.
            NavigationPage.SetHasNavigationBar(this, false);

            /* Account selection control */
            var FromAccountImageTapGestureRecognizer = new TapGestureRecognizer();
            FromAccountImageTapGestureRecognizer.Tapped += FromAccountImage_Tapped;
            FromAccountImage.GestureRecognizers.Add(FromAccountImageTapGestureRecognizer);
            FromAccountLabel.GestureRecognizers.Add(FromAccountImageTapGestureRecognizer);
            FromAccountSmallLabel.GestureRecognizers.Add(FromAccountImageTapGestureRecognizer);

            var ToAccountImageTapGestureRecognizer = new TapGestureRecognizer();
            ToAccountImageTapGestureRecognizer.Tapped += ToAccountImage_Tapped;
            ToAccountImage.GestureRecognizers.Add(ToAccountImageTapGestureRecognizer);
            ToAccountLabel.GestureRecognizers.Add(ToAccountImageTapGestureRecognizer);
            ToAccountSmallLabel.GestureRecognizers.Add(ToAccountImageTapGestureRecognizer);

            // Queued on the main thread, so UpdateDisplay runs after the constructor has returned.
            Device.BeginInvokeOnMainThread(UpdateDisplay);

            // A TransferNotePage sends the edited note text here; the icon and label are refreshed
            // to match it.
            MessagingCenter.Subscribe<TransferNotePage, string>(this, "Note", (sender, arg) =>
            {
                Note = arg;
                UpdateNoteDisplay();
            });
            // When a cash withdrawal completes, this page removes itself from the navigation stack
            // on the main thread.
            MessagingCenter.Subscribe<object>(this, "getcash-completed", obj =>
             {
                 Device.BeginInvokeOnMainThread(() =>
                 {
                     Navigation.RemovePage(this);
                 });
             });

            BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();
        }

        /// <summary>
        /// A null or empty note shows the add-note icon and text; any other text shows the edited
        /// icon and the edit-note text.
        /// </summary>
        private void UpdateNoteDisplay()
        {
            if (string.IsNullOrEmpty(Note))
            {
                NoteIconImage.Source =
                    ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note.png");
                NoteDetailLabel.Text = transfer_label_add_note;
            }
            else
            {
                NoteIconImage.Source =
                    ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note_edited.png");
                NoteDetailLabel.Text = transfer_label_edit_note;
            }
        }

        /// <summary>
        /// Data is reloaded only once the choice view exists, so the first appearance before
        /// PrepareChoiceView skips it.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (ChoiceView != null)
            {
                await ReloadData();
            }
        }

        /// <summary>
        /// The callback decides how accounts are rendered; if no callback is set, nothing is drawn.
        /// </summary>
        private void UpdateFromAccountDisplay()
        {
            _callback?.UpdateFromAccountDisplay(
                FromAccountImage, FromAccountLabel, FromAccountSmallLabel,
                AvailableLabel, FromAccount);
        }

        private void UpdateToAccountDisplay()
        {
            _callback?.UpdateToAccountDisplay(
                ToAccountImage, ToAccountLabel, ToAccountSmallLabel,
                AvailableLabel, ToAccount);
        }

        private void UpdateAccountSelectionPanelVisibility()
        {
            // The destination side appears from EnterAmount onward, or earlier when the
            // destination account is fixed.
            if (_currentState >= TransferPageState.EnterAmount || FixedToAccount)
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
                BackNavigationBar.Text = BrasaRex.Resources.StringResources.button_back;
            }
        }

        /// <summary>
        /// In EnterAmount the button follows the callback's amount validation; in any other state
        /// with isNewConfirm it becomes CONFIRM, enabled by NextButtonEnabled; otherwise it is just
        /// enabled and keeps its current text.
        /// </summary>
        public void UpdateNextButton()
        {
            if (_currentState == TransferPageState.EnterAmount)
            {
                NextButton.IsEnabled = _callback.IsValidAmount(this.Amount);
                NextButton.Text = BrasaRex.Resources.TransferResources.transfer_button_next;
            }
            else
            {
                if (isNewConfirm)
                {
                    NextButton.Text = BrasaRex.Resources.StringResources.button_CONFIRM;
                    NextButton.IsEnabled = NextButtonEnabled;
                }
                else
                {
                    NextButton.IsEnabled = true;
                }
            }
        }

        private void PrepareChoiceView()
        {
            if (ChoiceView == null)
            {
                ChoiceView = _callback?.CreateChoiceView(new ChoiceViewWithdrawCallback(this));
                // The 240-unit top margin leaves the account header area above the choice view
                // visible.
                ChoiceView.Margin = new Thickness(0, 240, 0, 0);
                if (!_curtainRemoved)
                {
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }
                // Proportional bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the view fill
                // the whole layout.
                PageLayout.Children.Add(ChoiceView, new Rectangle(0, 0, 1, 1),
                    AbsoluteLayoutFlags.All);
                (ChoiceView as IAccountSelectionView)?.OnAccountSelectionLoading();
            }
        }

        private void PrepareToAccountSelectionView()
        {
            if (ToAccountSelectionView == null)
            {
                if (!_curtainRemoved)
                {
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }
                // Built with the FromAccount at the time of first creation; later changes to
                // FromAccount do not rebuild it.
                ToAccountSelectionView = _callback?.CreateToAccountSelectionView(
                    new ToAccountSelectionViewCallback(this), FromAccount);
                // Placed one screen width to the right, off-screen, so it can later be slid into
                // view by changing TranslationX.
                ToAccountSelectionView.TranslationX = BrasaRex.SAL.DeviceInfo.Current.ScreenWidth;
                ToAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);
                PageLayout.Children.Add(ToAccountSelectionView, new Rectangle(0, 0, 1, 1),
                    AbsoluteLayoutFlags.All);
                (ToAccountSelectionView as IAccountSelectionView)?.OnAccountSelectionLoading();
            }
        }

        #region Event trigger
        /// <summary>
        /// A public delegate field rather than an event, so any holder of the page can replace or
        /// invoke it.
        /// </summary>
        public EventHandler AmountHeaderLabelTapped;

        #endregion
    }
}
