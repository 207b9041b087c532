/*
 * Drives a multi-step transfer page through its steps: choose the source account, then the
 * destination account and amount, then a preview, with the option to step back. Forward moves come
 * from OnFromAccountSelected and OnToAccountSelected. Each first lets an optional _callback veto
 * the move, then sets _currentState and moves the panels. Backward moves all go through
 * BackToState, which is reached from image taps, the amount label and OnBackButtonPressed; the
 * page itself is left when the target lies below _minimumState. Each transition has an animated
 * branch, used when IAnimationService reports animations enabled, and a branch that assigns end
 * positions and opacities directly, while NumPad_Clicked builds the Amount text key by key.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Transfer;
using BrasaRex.DTO;
using System.Threading;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcyBuyTransferPage : ContentPage
    {
        /// <summary>
        /// Stores the chosen source account, gives the callback a chance to stop the flow, and then
        /// moves to SelectToAccount. The source list slides 100 units left and the destination list
        /// comes in from the right edge. The destination header (arrow, image and both labels)
        /// slides in from 50 units left while fading in.
        /// </summary>
        public async Task OnFromAccountSelected(object account)
        {
            FromAccount = account;

            // With no callback the await is skipped, so the flow continues; only an explicit
            // false from the callback stops it. FromAccount is
            // already assigned before the callback can veto.
            if (_callback != null && await _callback.OnFromAccountSelected(this, account) == false)
            {
                return;
            }

            // Reached only when there is no callback or the callback did not return false; on a
            // veto the step stays where it was.
            _currentState = TransferPageState.SelectToAccount;

            UpdateBackNavigationBar();
            UpdateFromAccountDisplay();
            PrepareToAccountSelectionView();

            // Starting positions for the slide: the source list sits at rest and the destination
            // list is parked one full screen width to the right, off-screen.
            if (FromAccountSelectionView != null)
                FromAccountSelectionView.TranslationX = 0;

            if (ToAccountSelectionView != null)
                ToAccountSelectionView.TranslationX = (double)DeviceInfo.Current.ScreenWidth;

            // The header items are made visible but transparent and are shifted 50 units left, so
            // each can move from -50 to 0 and from opacity 0 to 1 over the same 250 ms.
            ArrowImage.TranslationX = -50;
            ToAccountImage.TranslationX = -50;
            ToAccountLabel.TranslationX = -50;
            ToAccountSmallLabel.TranslationX = -50;

            ArrowImage.IsVisible = true;
            ToAccountImage.IsVisible = true;
            ToAccountLabel.IsVisible = true;
            ToAccountSmallLabel.IsVisible = true;

            ArrowImage.Opacity = 0;
            ToAccountImage.Opacity = 0;
            ToAccountLabel.Opacity = 0;
            ToAccountSmallLabel.Opacity = 0;

            // None of these animation tasks is awaited, so they all start together and the method
            // returns while they are still running.
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if (FromAccountSelectionView != null)
                    FromAccountSelectionView.TranslateTo(-100, 0, 250);

                if (ToAccountSelectionView != null)
                    ToAccountSelectionView.TranslateTo(0, 0, 250);

                ArrowImage.TranslateTo(0, 0, 250);
                ToAccountImage.TranslateTo(0, 0, 250);
                ToAccountLabel.TranslateTo(0, 0, 250);
                ToAccountSmallLabel.TranslateTo(0, 0, 250);

                ArrowImage.FadeTo(1, 250);
                ToAccountImage.FadeTo(1, 250);
                ToAccountLabel.FadeTo(1, 250);
                ToAccountSmallLabel.FadeTo(1, 250);

                // Pointer ends at a quarter of the screen width, e.g. 100 on a 400-wide screen,
                // the mirror of the -ScreenWidth/4 used for the source-account step.
                Pointer.TranslateTo((double)DeviceInfo.Current.ScreenWidth / 4, 0, 250);
            }
            else
            {
                // Without animation the end state is assigned directly: source list at -100,
                // destination list and header at 0 and fully opaque, pointer at ScreenWidth/4.
                if (FromAccountSelectionView != null)
                {
                    FromAccountSelectionView.TranslationX = -100;
                    FromAccountSelectionView.TranslationY = 0;
                }

                if (ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.TranslationX = 0;
                    ToAccountSelectionView.TranslationY = 0;
                }

                ArrowImage.TranslationX = 0;
                ArrowImage.TranslationY = 0;
                ToAccountImage.TranslationX = 0;
                ToAccountImage.TranslationY = 0;
                ToAccountLabel.TranslationX = 0;
                ToAccountLabel.TranslationY = 0;
                ToAccountSmallLabel.TranslationX = 0;
                ToAccountSmallLabel.TranslationY = 0;
                ArrowImage.Opacity = 1;
                ToAccountImage.Opacity = 1;
                ToAccountLabel.Opacity = 1;
                ToAccountSmallLabel.Opacity = 1;

                Pointer.TranslationX = (double)DeviceInfo.Current.ScreenWidth / 4;
                Pointer.TranslationY = 0;
            }
        }


        /// <summary>
        /// Moves from destination selection to Preview. Two callback gates run in order,
        /// destination confirmation first and then amount submission. A false from either aborts
        /// before any field is changed.
        /// </summary>
        public async Task OnToAccountSelected(string amountTxt, string ccyAmountTxt, decimal amount, decimal ccyAmount)
        {
            if (_callback != null && await _callback.OnToAccountSelected(this) == false)
            {
                return;
            }

            if (_callback != null && await _callback.OnAmountSubmitted(this, amount, ccyAmount) == false)
            {
                return;
            }

            // Keeps both the typed text and the numeric values; SavedAmount holds the raw typed
            // text so BackToState can put it back after the formatting below replaces Amount.
            Amount = amountTxt;
            CcyAmount = ccyAmountTxt;
            SavedAmount = Amount;
            AmountValue = amount;
            CcyAmountValue = ccyAmount;

            try
            {
                // The format string follows MaximumFractionDigits, e.g. 2 gives "{0:N2}", so
                // "1234.5" becomes "1,234.50" in a culture that groups with commas; if parsing
                // throws, Amount keeps the text as typed.
                string format = string.Concat("{0:N", MaximumFractionDigits.ToString(), "}");
                Amount = string.Format(format, Convert.ToDecimal(Amount));
                OnPropertyChanged("Amount");
            }
            catch (Exception)
            {
            }

            // The state is switched before the display and back-bar updates that follow it.
            _currentState = TransferPageState.Preview;

            UpdateToAccountDisplay();
            UpdateBackNavigationBar();

            // The pointer is hidden and the preview panel is reset to X 0 and shown; the source
            // list is hidden at once rather than faded.
            Pointer.IsVisible = false;

            PreviewPanel.TranslationX = 0;
            PreviewPanel.IsVisible = true;

            if (FromAccountSelectionView != null)
                FromAccountSelectionView.IsVisible = false;

            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                // Background and account panel lift 55 units and the title fades out. AmountPanel
                // is reset to Y 0 and then moves to the vertical centre of AmountPreviewPanel less
                // 10, e.g. heights 200 and 100 give (200 - 100) / 2 - 10 = 40.
                BackgroundView.TranslateTo(0, -55, 250);
                AccountSelectionPanel.TranslateTo(0, -55, 250);
                PageTitleLabel.FadeTo(0, 250);

                AmountPanel.TranslationY = 0;

                AmountPanel.TranslateTo(0, ((double)AmountPreviewPanel.Height - (double)AmountPanel.Height) / 2 - 10, 250);

                if (ToAccountSelectionView != null)
                {
                    // A named "fade" animation is used instead of FadeTo so that its finished
                    // handler can hide the destination list once its opacity reaches 0.
                    ToAccountSelectionView.Animate("fade", delegate (double d) { ToAccountSelectionView.Opacity = d; }, start: 1, end: 0, length: 250, finished: delegate { ToAccountSelectionView.IsVisible = false; });
                }
            }
            else
            {
                // Same lift and title hide as the animated branch, applied at once; AmountPanel is
                // left where it is in this branch.
                BackgroundView.TranslationX = 0;
                BackgroundView.TranslationY = -55;
                AccountSelectionPanel.TranslationX = 0;
                AccountSelectionPanel.TranslationY = -55;
                PageTitleLabel.Opacity = 0;

                if (ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.Opacity = 0;
                    ToAccountSelectionView.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Handle the next button clicked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            // Acts only in Preview; the current Note goes to the callback, and without a callback
            // the tap has no effect.
            if (_currentState == TransferPageState.Preview)
            {
                _callback?.OnPreviewConfirmed(this, Note);
            }
        }

        public void FromAccountImage_Tapped(object sender, EventArgs e)
        {
            // A fixed source account cannot be reselected, so the tap is ignored.
            if (!FixedFromAccount)
                BackToState(TransferPageState.SelectFromAccount);
        }

        public void ToAccountImage_Tapped(object sender, EventArgs e)
        {
            // A fixed destination account cannot be reselected, so the tap is ignored.
            if (!FixedToAccount)
                BackToState(TransferPageState.SelectToAccount);
        }

        /// <summary>
        /// Moves the page back to an earlier step. The relational tests treat TransferPageState
        /// values as ordered by step. A target below _minimumState leaves the page, unless it is
        /// SelectFromAccount and ForceAllowChangeFromAccount is set. Otherwise the typed amount is
        /// restored, and the layout change depends on both the target and the current step.
        /// </summary>
        public void BackToState(TransferPageState newState)
        {
            if (_currentState == newState)
            {
                // No changes, don't have to do anything
                return;
            }
            else if (newState < _minimumState)
            {
                if (newState == TransferPageState.SelectFromAccount && ForceAllowChangeFromAccount)
                {
                    // Force allow to change from account
                }
                else
                {
                    // The state is left unchanged because the page itself is being popped.
                    Navigation.PopAsync();
                    return;
                }
            }

            // From EnterAmount or later, the formatted amount is replaced by the raw text saved in
            // OnToAccountSelected, e.g. "1,234.50" back to "1234.5", so NumPad editing continues
            // on plain digits; clearing SavedAmount makes this happen only once.
            if (_currentState >= TransferPageState.EnterAmount && SavedAmount != null)
            {
                Amount = SavedAmount;
                OnPropertyChanged("Amount");
                SavedAmount = null;
            }

            // Going back to the first step clears the source account, the destination account
            // (unless it is fixed) and both amounts, then rebuilds both selection views.
            if (newState == TransferPageState.SelectFromAccount)
            {
                FromAccount = null;

                if (!FixedToAccount)
                    ToAccount = null;

                Amount = string.Empty;
                CcyAmount = string.Empty;
                AmountValue = 0;
                CcyAmountValue = 0;

                PrepareFromAccountSelectionView();
                PrepareToAccountSelectionView();

                if (ToAccountSelectionView != null)
                {
                    // ClearValue empties the amount entries (SelectionAmountView has no
                    // AmountTextBox).
                    ((SelectionAmountView)ToAccountSelectionView).ClearValue();
                }

                // From SelectToAccount this reverses OnFromAccountSelected: the header fades out
                // while sliding to -50, the source list returns to 0, and the pointer moves to
                // -ScreenWidth/4.
                if (_currentState == TransferPageState.SelectToAccount)
                {
                    _currentState = newState;

                    UpdateFromAccountDisplay();
                    UpdateBackNavigationBar();

                    // The header is put at rest first so that its slide to -50 starts from 0.
                    ArrowImage.TranslationX = 0;
                    ToAccountImage.TranslationX = 0;
                    ToAccountLabel.TranslationX = 0;
                    ToAccountSmallLabel.TranslationX = 0;

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        ArrowImage.FadeTo(0, 250);
                        ToAccountImage.FadeTo(0, 250);
                        ToAccountLabel.FadeTo(0, 250);
                        ToAccountSmallLabel.FadeTo(0, 250);

                        ArrowImage.TranslateTo(-50, 0, 250);
                        ToAccountImage.TranslateTo(-50, 0, 250);
                        ToAccountLabel.TranslateTo(-50, 0, 250);
                        ToAccountSmallLabel.TranslateTo(-50, 0, 250);

                        if (FromAccountSelectionView != null)
                        {
                            FromAccountSelectionView.Opacity = 1;
                            FromAccountSelectionView.IsVisible = true;
                            FromAccountSelectionView.TranslateTo(0, 0, 250);
                        }

                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslateTo((double)DeviceInfo.Current.ScreenWidth, 0, 250);
                        }

                        Pointer.TranslateTo(-(double)DeviceInfo.Current.ScreenWidth / 4, 0, 250);
                    }
                    else
                    {
                        ArrowImage.Opacity = 0;
                        ToAccountImage.Opacity = 0;
                        ToAccountLabel.Opacity = 0;
                        ToAccountSmallLabel.Opacity = 0;

                        ArrowImage.TranslationX = -50;
                        ArrowImage.TranslationY = 0;
                        ToAccountImage.TranslationX = -50;
                        ToAccountImage.TranslationY = 0;
                        ToAccountLabel.TranslationX = -50;
                        ToAccountLabel.TranslationY = 0;
                        ToAccountSmallLabel.TranslationX = -50;
                        ToAccountSmallLabel.TranslationY = 0;

                        if (FromAccountSelectionView != null)
                        {
                            FromAccountSelectionView.Opacity = 1;
                            FromAccountSelectionView.IsVisible = true;
                            FromAccountSelectionView.TranslationX = 0;
                            FromAccountSelectionView.TranslationY = 0;
                        }

                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslationX = -DeviceInfo.Current.ScreenWidth;
                            ToAccountSelectionView.TranslationY = 0;
                        }

                        Pointer.TranslationX = -(double)DeviceInfo.Current.ScreenWidth / 4;
                        Pointer.TranslationY = 0;
                    }
                }
                else if (_currentState == TransferPageState.EnterAmount || _currentState == TransferPageState.Preview)
                {
                    _currentState = newState;

                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateAccountSelectionPanelVisibility();
                    UpdateBackNavigationBar();

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = -(double)DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslateTo(0, -50, 250);

                        if (FromAccountSelectionView != null)
                        {
                            FromAccountSelectionView.Opacity = 0;
                            FromAccountSelectionView.IsVisible = true;
                            FromAccountSelectionView.FadeTo(1, 250);
                            FromAccountSelectionView.TranslationX = 0;
                        }

                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.IsVisible = true;
                            ToAccountSelectionView.Opacity = 1;
                            // The destination list is made visible but placed one screen width to
                            // the right, off-screen, ready to slide in on the next selection.
                            ToAccountSelectionView.TranslationX = (double)DeviceInfo.Current.ScreenWidth;
                        }

                        BackgroundView.TranslateTo(0, 0, 250);
                        AccountSelectionPanel.TranslateTo(0, 0, 250);
                        PageTitleLabel.FadeTo(1, 250);
                    }
                    else
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = -(double)DeviceInfo.Current.ScreenWidth / 4;

                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = -50;

                        if (FromAccountSelectionView != null)
                        {
                            FromAccountSelectionView.Opacity = 0;
                            FromAccountSelectionView.IsVisible = true;
                            FromAccountSelectionView.Opacity = 1;
                            FromAccountSelectionView.TranslationX = 0;
                        }

                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.IsVisible = true;
                            ToAccountSelectionView.Opacity = 1;
                            ToAccountSelectionView.TranslationX = (double)DeviceInfo.Current.ScreenWidth;
                        }

                        BackgroundView.TranslationX = 0;
                        BackgroundView.TranslationY = 0;
                        AccountSelectionPanel.TranslationX = 0;
                        AccountSelectionPanel.TranslationY = 0;
                        PageTitleLabel.Opacity = 1;
                    }

                    // MessagingCenter notifies any subscriber to this message name, with this page
                    // as sender; it is sent only on this return from EnterAmount or Preview.
                    MessagingCenter.Send((object)this, "rtp-request-back-state-1");
                }
                else
                {
                    // From any other current step, the state is assigned and UpdateDisplay lays
                    // out the page.
                    _currentState = newState;
                    UpdateDisplay();
                }
            }
            else if (newState == TransferPageState.SelectToAccount)
            {
                // Returning to destination selection clears only ToAccount; the source account and
                // the restored amount text are kept.
                ToAccount = null;
                PrepareToAccountSelectionView();

                // From EnterAmount or Preview, the source list is hidden and the destination list
                // is shown at X 0 while the layout drops back down. The pointer moves to the right
                // quarter and AmountPanel moves up 50.
                if (_currentState == TransferPageState.EnterAmount || _currentState == TransferPageState.Preview)
                {
                    _currentState = newState;

                    UpdateToAccountDisplay();
                    UpdateAccountSelectionPanelVisibility();
                    UpdateBackNavigationBar();

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = (double)DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslateTo(0, -50, 250);

                        if (FromAccountSelectionView != null)
                        {
                            FromAccountSelectionView.IsVisible = false;
                        }

                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslationX = 0;
                            ToAccountSelectionView.IsVisible = true;
                            // The destination list's opacity is not reset before FadeTo, so this
                            // fades from whatever opacity it already had up to 1.
                            ToAccountSelectionView.FadeTo(1, 250);
                        }

                        BackgroundView.TranslateTo(0, 0, 250);
                        AccountSelectionPanel.TranslateTo(0, 0, 250);
                        PageTitleLabel.FadeTo(1, 250);
                    }
                    else
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = (double)DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = -50;

                        if (FromAccountSelectionView != null)
                        {
                            FromAccountSelectionView.IsVisible = false;
                        }

                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslationX = 0;
                            ToAccountSelectionView.IsVisible = true;
                            ToAccountSelectionView.Opacity = 1;
                        }

                        BackgroundView.TranslationX = 0;
                        BackgroundView.TranslationY = 0;
                        AccountSelectionPanel.TranslationX = 0;
                        AccountSelectionPanel.TranslationY = 0;
                        PageTitleLabel.Opacity = 1;
                    }
                }
                else
                {
                    _currentState = newState;
                    UpdateDisplay();
                }
            }
            else if (newState == TransferPageState.EnterAmount)
            {
                // Only Preview back to EnterAmount has its own transition: the preview panel
                // slides one screen width to the right and AmountPanel returns to 0.
                if (_currentState == TransferPageState.Preview)
                {
                    _currentState = newState;
                    UpdateBackNavigationBar();

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        PreviewPanel.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
                        AmountPanel.TranslateTo(0, 0, 250);
                    }
                    else
                    {
                        PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                        PreviewPanel.TranslationY = 0;

                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = 0;
                    }
                }
                else
                {
                    // From any other step, the state is assigned and UpdateDisplay lays out the
                    // page.
                    _currentState = newState;
                    UpdateDisplay();
                }
            }
            else
            {
                // Any other target state is assigned directly and laid out by UpdateDisplay.
                _currentState = newState;
                UpdateDisplay();
            }
        }

        public void BackButtonTapped(object sender, EventArgs e)
        {
            // The on-screen back control goes through the same handler as the hardware back
            // button.
            OnBackButtonPressed();
        }

        public void AmountLabel_Clicked(object sender, EventArgs e)
        {
            // Tapping the amount returns to destination selection, which also clears ToAccount.
            BackToState(TransferPageState.SelectToAccount);
        }

        /// <summary>
        /// Always returns true, so the platform's default back handling never runs and this page
        /// chooses every move itself. At or below _minimumState the page is left, either to the
        /// overview page or by a pop. Otherwise each step goes back by one.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_currentState <= _minimumState)
            {
                if (PrinoMex.Current.IsNewOverviewGridPage)
                {
                    NavigationUtils.GoToOverviewPage();
                }
                else
                {

                    Navigation.PopAsync(true);
                }
            }
            else if (_currentState == TransferPageState.Preview)
            {
                // From Preview, back skips EnterAmount and goes straight to destination selection.
                BackToState(TransferPageState.SelectToAccount);
            }
            else if (_currentState == TransferPageState.EnterAmount)
            {
                // A fund destination whose tranType is SwitchFund or BuyFund leaves the page. A
                // fixed destination goes back to source selection, since its own step cannot be
                // chosen again. Any other destination returns to destination selection.
                if (ToAccount is MutualFundInfoEntity fromInfo
                    && (fromInfo.tranType == TransactionType.SwitchFund || fromInfo.tranType == TransactionType.BuyFund))
                    Navigation.PopAsync(true);
                else if (FixedToAccount)
                    BackToState(TransferPageState.SelectFromAccount);
                else
                    BackToState(TransferPageState.SelectToAccount);
            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                BackToState(TransferPageState.SelectFromAccount);
            }
            else
            {
                // Any state not matched above leaves the page the same way as the minimum-state
                // case.
                if (PrinoMex.Current.IsNewOverviewGridPage)
                {
                    NavigationUtils.GoToOverviewPage();
                }
                else
                {

                    Navigation.PopAsync(true);
                }
            }

            return true;
        }

        /// <summary>
        /// Builds Amount as text, one key at a time. "." adds a single decimal point, and an empty
        /// amount becomes "0.". "&lt;" deletes the last character and does nothing on an empty
        /// amount. Any other key is appended as a digit, within the digit limits.
        /// </summary>
        public void NumPad_Clicked(object sender, EventArgs e)
        {
            if (e is NumPadEventArgs args)
            {
                var numKey = args.KeyValue;

                if (numKey == ".")
                {
                    if (Amount == "")
                    {
                        Amount = "0.";
                    }
                    else if (!Amount.Contains("."))
                    {
                        Amount += '.';
                    }
                }
                else if (numKey == "<")
                {
                    if (Amount.Length > 0)
                    {
                        Amount = Amount.Substring(0, Amount.Length - 1);
                    }
                }
                else
                {
                    // A lone "0" is dropped before a digit is added, so pressing "5" turns "0"
                    // into "5" rather than "05".
                    if (Amount == "0")
                    {
                        Amount = "";
                    }

                    int dotIndex = Amount.IndexOf('.');

                    if (dotIndex >= 0)
                    {
                        // Digits after the point are Length - dotIndex - 1, e.g. "12.3" gives 4 -
                        // 2 - 1 = 1; with MaximumFractionDigits 2 one more digit is accepted, and
                        // after "12.34" further digits are ignored.
                        if ((Amount.Length - dotIndex - 1) < MaximumFractionDigits)
                        {
                            Amount += numKey;
                        }
                    }
                    else
                    {
                        // With no point, the whole string is the integer part, e.g.
                        // MaximumIntegerDigits 7 accepts keys until the amount reaches 7 digits.
                        if (Amount.Length < MaximumIntegerDigits)
                        {
                            Amount += numKey;
                        }
                    }
                }
            }
        }

        public void Note_Tapped(object sender, EventArgs e)
        {
            // Opens the note editor modally with the current Note and its length limit; the push
            // is not awaited, so the method returns as soon as it starts.
            Navigation.PushModalAsync(new TransferNotePage(Note, MaxLengthNote));
        }

        protected override void OnDisappearing()
        {
            // Adds nothing to the base page's behaviour.
            base.OnDisappearing();
        }

        /// <summary>
        /// Refreshes the source list only when that view is a FromAccountSelectionView; otherwise
        /// it does nothing.
        /// </summary>
        public async Task ReloadData()
        {
            if (FromAccountSelectionView is FromAccountSelectionView view)
            {
                // The token's source is never cancelled here, so the refresh cannot be cancelled
                // through this method.
                var source = new CancellationTokenSource();
                await view.Refresh(source.Token);
            }
        }
    }
}
