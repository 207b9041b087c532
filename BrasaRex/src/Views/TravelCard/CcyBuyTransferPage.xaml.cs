/*
 * Runs a staged currency-buy transfer screen with three stages: choosing the source account,
 * choosing the destination, then a preview or confirmation. The stage is held in _currentState,
 * and UpdateDisplay redraws everything from it; the constructor queues that call on the main
 * thread. The CcyBuyTransferPageCallback passed to the constructor creates the account selection
 * views and fills in the account labels, so this page only adds, slides, shows and hides them. In
 * the preview stage with isNewConfirm set, it awaits the callback's OnAmountSubmitted and then
 * builds confirmation rows from tranEntity. A note arrives through MessagingCenter, and a
 * "getcash-completed" message removes the page from the navigation stack.
 */
using System;
using System.Reflection;
using BrasaRex.Behaviors;
using BrasaRex.CustomRenderer;
using BrasaRex.Common;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL.Api;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using BrasaRex.Utils;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TopUp;
using BrasaRex.Views.TravelCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using _DeviceInfo_ = BrasaRex.SAL.DeviceInfo;
using BrasaRex.Views.TravelCard.Buy;
using System.Collections.Generic;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CcyBuyTransferPage : ContentPage
    {        
        private string _amount;        
        private string _currency;
        private string _localAmount;
        private string _localCurrencyCode;
        private int _maximumFractionDigits;
        public string BackButtonLabel { get; set; }
        public string PageTitle { get; set; }
        public object FromAccount { get; set; }
        public object ToAccount { get; set; }
        /// <summary>
        /// Raises a change notification so bound XAML refreshes. The constructor first sets it to
        /// an empty string and replaces that only when a non-empty amount is passed.
        /// </summary>
        public string Amount
        {
            get
            {
                return _amount;
            }

            set
            {
                _amount = value;
                OnPropertyChanged("Amount");
            }
        }
        public string CcyAmount { get; set; }
        public string Currency
        {
            get
            {
                return _currency;
            }

            set
            {
                _currency = value;
                OnPropertyChanged("Currency");
            }
        }
        public string LocalAmount
        {
            get
            {
                return _localAmount;
            }

            set
            {
                _localAmount = value;
                OnPropertyChanged("LocalAmount");
            }
        }

        public string LocalCurrencyCode
        {
            get
            {
                return _localCurrencyCode;
            }

            set
            {
                _localCurrencyCode = value;
                OnPropertyChanged("LocalCurrencyCode");
            }
        }
        /// <summary>
        /// Besides notifying, the setter passes the new digit limit to the TransferAmountConverter
        /// in the page resources, then re-raises Amount so bound amount text is formatted again
        /// with that limit.
        /// </summary>
        public int MaximumFractionDigits
        {
            get
            {
                return _maximumFractionDigits;
            }

            set
            {
                _maximumFractionDigits = value;
                OnPropertyChanged("MaximumFractionDigits");                
                // The key check followed by an "as" cast and a null test means a missing entry, or
                // an entry of another type, is silently skipped rather than throwing.
                if (Resources.ContainsKey("TransferAmountConverter"))
                {
                    var converter = Resources["TransferAmountConverter"] as TransferAmountConverter;
                    if (converter != null)
                    {
                        converter.MaximumFractionDigits = value;
                    }
                }
                OnPropertyChanged("Amount");                
            }
        }
        public int MaximumIntegerDigits { get; set; }
        public string Note { get; set; }
        public TransferScheduleModel Schedule { get; set; }       
        /// <summary>
        /// The earliest stage the page treats as its start. UpdateBackNavigationBar shows the
        /// caller's BackButtonLabel only when CurrentState equals this.
        /// </summary>
        public TransferPageState MinimumState
        {
            get
            {
                return _minimumState;
            }
        }
        public TransferPageState CurrentState
        {
            get
            {
                return _currentState;
            }
        }
        public bool FixedToAccount { get; set; }
        public bool FixedAmount { get; set; }
        public bool FixedFromAccount { get; set; }
        public int? MaxLengthNote { get; set; }
        public string[] AvailableAmounts
        {
            get
            {
                return _availableAmounts;
            }

            set
            {
                _availableAmounts = value;
            }
        }
        public bool ShowEnterAmountButton
        {
            get
            {
                return _showEnterAmountButton;
            }

            set
            {
                _showEnterAmountButton = value;
            }
        }

        public bool ForceAllowChangeFromAccount { get; set; }
        public bool ErrorMessageShown { get; set; }
      
        /// <summary>
        /// Picks which preview branch UpdateDisplay runs. When it is true, tranEntity must be set,
        /// because that branch reads its Ref1, Ref2, EDonation and TransferFee.
        /// </summary>
        public bool isNewConfirm { get; set; }
        public TransactionEntity tranEntity { get; set; }
        /// <summary>
        /// When it carries both LocalAmount and LocalCurrencyCode, the constructor swaps the plain
        /// amount view for the cross-border view showing both amounts.
        /// </summary>
        public TransactionEntity CrossBorder { get; set; }
        public bool NextButtonEnabled { get; set; }
        private string SavedAmount;
        /// <summary>
        /// These two values are the arguments UpdateDisplay passes to the callback's
        /// OnAmountSubmitted in the new-confirm preview.
        /// </summary>
        public decimal AmountValue { get; set; }
        public decimal CcyAmountValue { get; set; }


        private TransferPageState _currentState;
        private TransferPageState _minimumState;

        /// <summary>
        /// Builds the selection views and renders the account widgets. Most calls use ?., so a null
        /// callback skips those updates.
        /// </summary>
        private CcyBuyTransferPageCallback _callback;

        /// <summary>
        /// Created lazily and only once by PrepareFromAccountSelectionView. OnAppearing treats a
        /// non-null value as the signal to reload data.
        /// </summary>
        private View FromAccountSelectionView;
        private View ToAccountSelectionView;

        public EventHandler AmountHeaderLabelTapped;

        private string[] _availableAmounts;
        private bool _showEnterAmountButton;
        /// <summary>
        /// Records that CurtainView has left PageLayout, so the constructor and both Prepare
        /// methods remove it at most once.
        /// </summary>
        private bool _curtainRemoved;
        /// <summary>
        /// Field and property defaults are set first: THB currency, 10 integer digits, 2 fraction
        /// digits, no note, and an immediate schedule. Everything that touches named XAML elements
        /// comes after InitializeComponent.
        /// </summary>
        public CcyBuyTransferPage(string pageTitle, string backButtonLabel, object fromAccount, object toAccount, string amount, CcyBuyTransferPageCallback callback, TransferPageState initialState = TransferPageState.SelectFromAccount, TransferPageState minimumState = TransferPageState.SelectFromAccount, string txtAmountHeader = null, bool fixedToAccount = false, TransactionEntity crossborder = null)
        {

                PageTitle = pageTitle;
                BackButtonLabel = backButtonLabel;
                FromAccount = fromAccount;
                ToAccount = toAccount;
                _callback = callback;
                _currentState = initialState;
                _minimumState = minimumState;
                FixedToAccount = fixedToAccount;
                CrossBorder = crossborder;
                Amount = "";
                if (!string.IsNullOrEmpty(amount))
                {
                    Amount = amount;
                }
                Currency = "THB";
                MaximumIntegerDigits = 10;
                MaximumFractionDigits = 2;
                Note = null;
                // DateTime.Today has no time part, so the schedule's start and end both default to
                // midnight at the start of the next day.
                var tomorrow = DateTime.Today.AddDays(1);
           
            Schedule = new TransferScheduleModel
                {
                    RecurringType = RecurringType.Now,
                    StartDate = tomorrow,
                    EndDate = tomorrow                   
                };

                // Creates the XAML-named elements such as STAmount, CurtainView and the account
                // labels. Every line below that uses them must stay after this call.
                InitializeComponent();

            
            //set crossboder text view
            if (CrossBorder != null)
            {
                // If either value is missing, the regular amount view stays visible and the
                // cross-border view stays hidden.
                if (CrossBorder.LocalAmount != null && CrossBorder.LocalCurrencyCode != null)
                    {
                        STAmount.IsVisible = false;
                        STCrossBorder.IsVisible = true;
                        LocalAmount = CrossBorder.LocalAmount.ToString();
                        LocalCurrencyCode = CrossBorder.LocalCurrencyCode;
                        // If either amount is at least 1,000,000, both amount labels switch to the
                        // smaller style and the currency labels get a 4-unit top margin. For
                        // example, an Amount of 1500000 triggers it, while 999999.99 does so only
                        // if the local amount reaches the limit.
                        if (Convert.ToDecimal(Amount) >= Convert.ToDecimal("1000000") || (Convert.ToDecimal(LocalAmount) >= Convert.ToDecimal("1000000")))
                        {
                            CBAmountLabel.Style = (Style)Application.Current.Resources["Style-Label-CrossBorderAmountResize"];
                            CBCurrencyLabel.Margin = new Thickness(0, 4, 0, 0);
                            LocalAmountLabel.Style = (Style)Application.Current.Resources["Style-Label-CrossBorderAmountResize"];
                            LocalCurrencyCodeLabel.Margin = new Thickness(0, 4, 0, 0);
                        }
                    }
                }
            
                // Pages that start past both selection stages drop the curtain right away. In the
                // selection stages it stays until the first selection view is prepared.
                if (initialState != TransferPageState.SelectFromAccount && initialState != TransferPageState.SelectToAccount)
                {                   
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }

                // The platform bar is hidden and the page shows its own BackNavigationBar text
                // instead.
                NavigationPage.SetHasNavigationBar(this, false);

                // One recognizer is shared by the image, the label and the small label, so tapping
                // any of them runs FromAccountImage_Tapped. The to-account block below is built
                // the same way.
                var fromAccountTapGestureRecognizer = new TapGestureRecognizer();
                fromAccountTapGestureRecognizer.Tapped += FromAccountImage_Tapped;
                FromAccountImage.GestureRecognizers.Add(fromAccountTapGestureRecognizer);
                FromAccountLabel.GestureRecognizers.Add(fromAccountTapGestureRecognizer);
                FromAccountSmallLabel.GestureRecognizers.Add(fromAccountTapGestureRecognizer);

                var toAccountTapGestureRecognizer = new TapGestureRecognizer();
                toAccountTapGestureRecognizer.Tapped += ToAccountImage_Tapped;
                ToAccountImage.GestureRecognizers.Add(toAccountTapGestureRecognizer);
                ToAccountLabel.GestureRecognizers.Add(toAccountTapGestureRecognizer);
                ToAccountSmallLabel.GestureRecognizers.Add(toAccountTapGestureRecognizer);

                // Queued rather than called directly, so the first redraw runs after the
                // constructor returns, with all fields and gesture recognizers in place.
                Device.BeginInvokeOnMainThread(UpdateDisplay);
            
                // The note page sends the entered text. Storing it and calling UpdateNoteDisplay
                // switches the icon and label between "add" and "edit".
                MessagingCenter.Subscribe<TransferNotePage, string>(this, "Note", (sender, arg) =>
            {
                Note = arg;
                UpdateNoteDisplay();
            });

            
           FixedFromAccount = false;

                // The removal is marshalled to the main thread because navigation changes must run
                // there, whatever thread the message was sent from.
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
        /// Data is reloaded only once FromAccountSelectionView exists, which UpdateDisplay creates
        /// only in the SelectFromAccount stage. Pages whose state never reaches that stage skip the
        /// reload.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            if (FromAccountSelectionView != null)
            {               
                    await ReloadData();              
            }
        }
       
        /// <summary>
        /// A null or empty Note shows the plain note icon with the "add note" text. Any other value
        /// shows the edited icon with the "edit note" text.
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
        /// Rendering is left to the callback. Both this method and UpdateToAccountDisplay receive
        /// the same AvailableLabel, so the callback decides which account's figure it shows.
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
        /// Depends on the numeric order of TransferPageState: every stage from SelectToAccount
        /// onward, or a fixed destination, shows the arrow and the to-account widgets.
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
        /// At the minimum stage the caller's label is shown. Every later stage shows the generic
        /// back text from TravelCardResources.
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

        /// <summary>
        /// Builds the from-account view only once and gives it the same 240 top margin as the
        /// to-account view, so the two panels line up. It also removes the curtain if it is still
        /// there.
        /// </summary>
        private void PrepareFromAccountSelectionView()
        {
            if (FromAccountSelectionView == null)
            {
                FromAccountSelectionView = _callback?.CreateFromAccountSelectionView(new FromAccountSelectionViewCallback(this), FromAccount);
                FromAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);
                if (!_curtainRemoved)
                {
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }
                if (ToAccountSelectionView != null && PageLayout.Children.Count > 0)
                {
                    AbsoluteLayout.SetLayoutBounds(
                        FromAccountSelectionView,
                        new Rectangle(0, 0, 1, 1)
                    );
                    AbsoluteLayout.SetLayoutFlags(
                        FromAccountSelectionView,
                        AbsoluteLayoutFlags.All
                    );
                    // Inserting at Count - 1 places this view just below the last child. For
                    // example, with children [A, B, ToView], index 2 gives [A, B, FromView,
                    // ToView], so a to-view added earlier keeps drawing on top. UpdateDisplay
                    // prepares this view first, so it takes the Add branch.
                    PageLayout.Children.Insert(PageLayout.Children.Count - 1, FromAccountSelectionView);
                }
                else
                {
                    PageLayout.Children.Add(
                        FromAccountSelectionView,
                        new Rectangle(0, 0, 1, 1),
                        AbsoluteLayoutFlags.All
                    );
                }
                // Views that implement IAccountSelectionView are told that loading has started.
                // Other views are added without that notice.
                if (FromAccountSelectionView is IAccountSelectionView)
                {
                    ((IAccountSelectionView)FromAccountSelectionView).OnAccountSelectionLoading();
                }
            }
        }

        /// <summary>
        /// The to-account view starts one screen width to the right, off screen. UpdateDisplay
        /// slides it to 0 in the SelectToAccount stage and back out in SelectFromAccount.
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
                ToAccountSelectionView = _callback?.CreateToAccountSelectionView(new AmountViewCallback(this));
                ToAccountSelectionView.TranslationX = _DeviceInfo_.Current.ScreenWidth;
                ToAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);
                PageLayout.Children.Add(
                    ToAccountSelectionView,
                    new Rectangle(0, 0, 1, 1),
                    AbsoluteLayoutFlags.All
                );
                if (ToAccountSelectionView is IAccountSelectionView)
                {
                    ((IAccountSelectionView)ToAccountSelectionView).OnAccountSelectionLoading();
                }
            }
        }

       

        /// <summary>
        /// Redraws the page from _currentState. For example, on a 400-unit-wide screen the pointer
        /// sits at -100 while choosing the source and at +100 while choosing the destination, and
        /// it is hidden in later stages.
        /// </summary>
        private async void UpdateDisplay()
        {
            UpdateBackNavigationBar();

            UpdateFromAccountDisplay();
            UpdateToAccountDisplay();

            if (_currentState == TransferPageState.SelectFromAccount)
            {
                Pointer.TranslationX = -_DeviceInfo_.Current.ScreenWidth / 4;
                Pointer.IsVisible = true;
            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                Pointer.TranslationX = _DeviceInfo_.Current.ScreenWidth / 4;
                Pointer.IsVisible = true;
            }
            else
            {
                Pointer.IsVisible = false;
            }
            UpdateAccountSelectionPanelVisibility();
            // Both selection stages keep the header in place. Later stages move the background and
            // the account panel up 55 units and fade out the title.
            if (_currentState == TransferPageState.SelectFromAccount || _currentState == TransferPageState.SelectToAccount)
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
            // Both views are prepared here so the to-account view already exists off screen, ready
            // to slide in. The positions are reset so that returning to this stage undoes an
            // earlier slide.
            if (_currentState == TransferPageState.SelectFromAccount)
            {
                PrepareFromAccountSelectionView();
                PrepareToAccountSelectionView();
                if (FromAccountSelectionView != null)
                {
                    FromAccountSelectionView.IsVisible = true;                   
                    FromAccountSelectionView.TranslationX = 0;
                }
                if (ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.IsVisible = true;
                    ToAccountSelectionView.Opacity = 1;
                    ToAccountSelectionView.TranslationX = _DeviceInfo_.Current.ScreenWidth;
                }
            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                // The from-account view is hidden rather than moved, and the to-account view
                // slides in to 0.
                PrepareToAccountSelectionView();
                if (FromAccountSelectionView != null)
                {
                    FromAccountSelectionView.IsVisible = false;                    
                    FromAccountSelectionView.TranslationX = 0;
                }
                if (ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.IsVisible = true;
                    ToAccountSelectionView.Opacity = 1;
                    ToAccountSelectionView.TranslationX = 0;
                }
            }
            else if (_currentState == TransferPageState.Preview)
            {
                // New-confirm preview: the note controls are hidden and the confirmation rows are
                // built only after OnAmountSubmitted completes, reading tranEntity at that point.
                if (isNewConfirm)
                {
                    PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;

                    ConfirmPanel.IsVisible = true;
                    NoteIconLabel.IsVisible = false;
                    NoteIconImageWrapper.IsVisible = false;
                    NoteDetailLabel.IsVisible = false;

                    
                    await _callback?.OnAmountSubmitted(this, AmountValue, CcyAmountValue);

                    //Confirm
                    ConfirmLayout.Children.Clear();
                    //Ref1
                    if (!string.IsNullOrEmpty(tranEntity.Ref1))
                    {
                        // The rows go in this order: Ref1 with an icon and a 15 top margin, Ref2
                        // with a 5 top margin, then a fee row that is always added. The fee uses
                        // N2 formatting, so a TransferFee of 12.5 shows as "+12.50 THB".
                        ConfirmLayout.Children.Add(
                            new SYRORELConfirmView
                            (
                                imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"),
                                txtHeaderData: TransferResources.scantopay_ref1,
                                txtData: tranEntity.Ref1,
                                detail: null,
                                marginTop: 15,
                                detailTextColor: null)
                        );
                    }

                    //Ref2
                    if (!string.IsNullOrEmpty(tranEntity.Ref2))
                    {
                        // EDonation is compared with true, so null counts as not a donation. A
                        // donation whose Ref2 is "0" gets no Ref2 row, while any other Ref2 value
                        // is shown.
                        if (!(tranEntity.EDonation == true && tranEntity.Ref2 == "0"))
                        {
                            ConfirmLayout.Children.Add(
                                new SYRORELConfirmView
                                (
                                    imgPath: null,
                                    txtHeaderData: TransferResources.scantopay_ref2,
                                    txtData: tranEntity.Ref2,
                                    detail: null,
                                    marginTop: 5,
                                    detailTextColor: null)
                            );
                        }
                    }                    

                    //Fee
                    ConfirmLayout.Children.Add(
                            new SYRORELConfirmView
                            (                            
                                imgPath: ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                                txtHeaderData: TransferResources.scantopay_Fee,
                                txtData: String.Format("+{0} THB", String.Format("{0:N2}", tranEntity.TransferFee)),
                                detail: null,                               
                                marginTop: 10,
                                detailTextColor: null)
                        );                                    

                    // The account widgets and back text are redrawn again after the await, and
                    // then the full-screen waiting sign on this page is removed.
                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();

                    FullWaitingSign.RemoveWaitingSign(this);

                }
                else {
                    // Older preview path: shows PreviewPanel and, in a queued main-thread step,
                    // centres AmountPanel vertically inside AmountPreviewPanel, raised by 10. For
                    // example, heights of 200 and 100 give (200 - 100) / 2 - 10 = 40.
                    PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;
                    });
                }                
            }
        }                    
    }
}
