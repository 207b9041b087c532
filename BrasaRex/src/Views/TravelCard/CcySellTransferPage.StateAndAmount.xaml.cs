/*
 * Handles backward movement and keypad input for a multi-step currency sell transfer page built
 * from TransferPageState steps. BackToState moves the page to an earlier state and resets the
 * account and amount data that step owns. It then places the choice, to-account and amount views,
 * either by animation or by setting positions and opacity directly, depending on
 * IAnimationService. OnBackButtonPressed, the on-screen back button and the amount label all lead
 * into BackToState, and the page is left entirely once the state is at or below _minimumState.
 * NumPad_Clicked builds the Amount string one key at a time within digit limits. ReloadData
 * refreshes the from-account list while it is showing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Transfer;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.Views.Transfer;
using System.Threading.Tasks;
using System.Threading;

namespace BrasaRex.Views.TravelCard
{
    public partial class CcySellTransferPage : ContentPage
    {
        /// <summary>
        /// Returns the page to newState, which callers pass as a state earlier than the current
        /// one. The work splits on newState first and then on the state being left, because each
        /// pair has its own views to slide away. Any pair not handled explicitly just sets the
        /// state and calls UpdateDisplay.
        /// </summary>
        public void BackToState(TransferPageState newState)
        {
            // Already in that state, so there is nothing to reset or animate, and a repeated call
            // is harmless.
            if (_currentState == newState)
            {
                return;
            }
            // States below _minimumState lie before where this page's flow begins, so the page
            // pops instead. The one exception is going back to SelectFromAccount while
            // ForceAllowChangeFromAccount is set. TransferPageState comparisons here use the
            // enum's numeric order.
            if (newState < _minimumState && !(newState == TransferPageState.SelectFromAccount && ForceAllowChangeFromAccount))
            {
                Navigation.PopAsync();
                return;
            }
            // When leaving a state at or after EnterAmount, a SavedAmount restores the earlier
            // typed Amount and is then cleared so it applies only once. The property change is
            // raised explicitly so bindings to Amount are notified.
            if (_currentState >= TransferPageState.EnterAmount && SavedAmount != null)
            {
                Amount = SavedAmount;
                OnPropertyChanged("Amount");
                SavedAmount = null;
            }
            if (newState == TransferPageState.SelectFromAccount)
            {
                // Going back to the first step drops the chosen source account. The destination is
                // kept only when FixedToAccount pins it.
                FromAccount = null;
                if (!FixedToAccount)
                {
                    ToAccount = null;
                }
                // Both selection views are rebuilt so they offer fresh choices now that the
                // accounts are cleared.
                PrepareChoiceView();
                PrepareToAccountSelectionView();
                // The amount text and value in both currencies are zeroed so a new source account
                // starts from an empty entry. This also overrides any Amount just restored from
                // SavedAmount above.
                Amount = string.Empty;
                CcyAmount = string.Empty;
                AmountValue = 0;
                CcyAmountValue = 0;
                // The amount view holds its own input, so it is cleared as well. The cast assumes
                // EnterAmountView is a SelectionAmountView.
                if (EnterAmountView != null)
                {
                    ((SelectionAmountView)EnterAmountView).ClearValue();
                }
                // Coming from SelectToAccount, the to-account arrow, image and labels are reset to
                // x 0 and then faded out and shifted 50 units left. The choice list returns to x
                // 0, and the pointer moves a quarter screen width left of its origin.
                if (_currentState == TransferPageState.SelectToAccount)
                {
                    // The state is set before the display helpers run so they read the new state.
                    // Each branch below follows the same order.
                    _currentState = newState;
                    UpdateFromAccountDisplay();
                    UpdateBackNavigationBar();
                    ArrowImage.TranslationX = 0;
                    ToAccountImage.TranslationX = 0;
                    ToAccountLabel.TranslationX = 0;
                    ToAccountSmallLabel.TranslationX = 0;
                    // With animation on, FadeTo and TranslateTo are started without being awaited,
                    // so the method returns while they play. Otherwise the final values are
                    // assigned at once.
                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        ArrowImage.FadeTo(0);
                        ToAccountImage.FadeTo(0);
                        ToAccountLabel.FadeTo(0);
                        ToAccountSmallLabel.FadeTo(0);
                        ArrowImage.TranslateTo(-50, 0);
                        ToAccountImage.TranslateTo(-50, 0);
                        ToAccountLabel.TranslateTo(-50, 0);
                        ToAccountSmallLabel.TranslateTo(-50, 0);
                        if (this.ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 1;
                            this.ChoiceView.IsVisible = true;
                            this.ChoiceView.TranslateTo(0,0);
                        }
                        if(ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0);
                        }
                        // For example, on a screen 400 units wide the pointer ends at x -100.
                        Pointer.TranslateTo(-DeviceInfo.Current.ScreenWidth / 4, 0);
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
                        if (this.ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 1;
                            this.ChoiceView.IsVisible = true;
                            this.ChoiceView.TranslationX = 0;
                            this.ChoiceView.TranslationY = 0;
                        }
                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslationX = -DeviceInfo.Current.ScreenWidth;
                            ToAccountSelectionView.TranslationY = 0;
                        }
                        Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                        Pointer.TranslationY = 0;
                    }
                }
                else if (_currentState == TransferPageState.EnterAmount)
                {
                    // Coming from EnterAmount, the choice list slides back to x 0 while the amount
                    // and to-account views move a full screen width away. The pointer is shown
                    // again a quarter width to the left.
                    _currentState = newState;
                    UpdateFromAccountDisplay();
                    UpdateBackNavigationBar();
                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        if (this.ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 1;
                            this.ChoiceView.IsVisible = true;
                            this.ChoiceView.TranslateTo(0, 0);
                        }
                        if (EnterAmountView != null)
                        {
                            EnterAmountView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0);
                        }
                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0);
                        }
                        Pointer.IsVisible = true;
                        Pointer.TranslateTo(-DeviceInfo.Current.ScreenWidth / 4, 0);
                    }
                    else
                    {
                        if (this.ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 1;
                            this.ChoiceView.IsVisible = true;
                            this.ChoiceView.TranslationX = 0;
                            this.ChoiceView.TranslationY = 0;
                        }
                        if (EnterAmountView != null)
                        {
                            EnterAmountView.TranslationX = -DeviceInfo.Current.ScreenWidth;
                            EnterAmountView.TranslationY = 0;
                        }
                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslationX = -DeviceInfo.Current.ScreenWidth;
                            ToAccountSelectionView.TranslationY = 0;
                        }
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                        Pointer.TranslationY = 0;
                    }
                }
                else if (_currentState == TransferPageState.Preview)
                {
                    // Coming from Preview, both account displays and the selection panel
                    // visibility are refreshed. AmountPanel moves 50 units up, the background and
                    // account panel return to their origin, and the title is shown again.
                    _currentState = newState;
                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateAccountSelectionPanelVisibility();
                    UpdateBackNavigationBar();

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslateTo(0, -50);
                        if (this.ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 0;
                            this.ChoiceView.IsVisible = true;
                            this.ChoiceView.FadeTo(1);
                            this.ChoiceView.TranslationX = 0;
                        }
                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.IsVisible = true;
                            ToAccountSelectionView.Opacity = 1;
                            ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
                        }
                        BackgroundView.TranslateTo(0, 0);
                        AccountSelectionPanel.TranslateTo(0, 0);
                        PageTitleLabel.FadeTo(1);
                    }
                    else
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = -50;
                        if (this.ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 0;
                            this.ChoiceView.IsVisible = true;
                            this.ChoiceView.Opacity = 1;
                            this.ChoiceView.TranslationX = 0;
                        }
                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.IsVisible = true;
                            ToAccountSelectionView.Opacity = 1;
                            ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
                        }
                        BackgroundView.TranslationX = 0;
                        BackgroundView.TranslationY = 0;
                        AccountSelectionPanel.TranslationX = 0;
                        AccountSelectionPanel.TranslationY = 0;
                        PageTitleLabel.Opacity = 1;
                    }
                    // Sent with this page as sender after the views are placed, so any subscriber
                    // to that message can react to the return from Preview.
                    MessagingCenter.Send<object>(this, "rtp-request-back-state-1");
                }
                else
                {
                    // Leaving any other state needs no special transition; UpdateDisplay lays the
                    // page out from the new state.
                    _currentState = newState;
                    UpdateDisplay();
                }
            }
            else if (newState == TransferPageState.SelectToAccount)
            {
                // Going back to SelectToAccount clears the destination and rebuilds its list,
                // while the source account and amount stay as they are.
                ToAccount = null;
                PrepareToAccountSelectionView();
                // Coming from EnterAmount or Preview, the choice list is hidden and the to-account
                // list is shown at x 0. The pointer sits a quarter width to the right, for example
                // x 100 on a screen 400 units wide.
                if (_currentState == TransferPageState.EnterAmount || _currentState == TransferPageState.Preview)
                {
                    _currentState = newState;
                    UpdateToAccountDisplay();
                    UpdateAccountSelectionPanelVisibility();
                    UpdateBackNavigationBar();
                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslateTo(0, -50);
                        if (this.ChoiceView != null)
                        {
                            this.ChoiceView.IsVisible = false;
                        }
                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslationX = 0;
                            ToAccountSelectionView.IsVisible = true;
                            ToAccountSelectionView.FadeTo(1);
                        }
                        BackgroundView.TranslateTo(0, 0);
                        AccountSelectionPanel.TranslateTo(0, 0);
                        PageTitleLabel.FadeTo(1);
                    }
                    else
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = -50;
                        if (this.ChoiceView != null)
                        {
                            this.ChoiceView.IsVisible = false;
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
                // Going back to EnterAmount clears the destination but keeps the source. The
                // to-account summary fades and shifts 50 units left, the amount view is shown at x
                // 0, and the to-account list is shown as well.
                ToAccount = null;
                _currentState = newState;
                PrepareToAccountSelectionView();
                UpdateToAccountDisplay();
                UpdateAccountSelectionPanelVisibility();
                UpdateBackNavigationBar();
                // The offsets are zeroed first so the shift to -50 always starts from the same
                // place.
                ArrowImage.TranslationX = 0;
                ToAccountImage.TranslationX = 0;
                ToAccountLabel.TranslationX = 0;
                ToAccountSmallLabel.TranslationX = 0;
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    Pointer.IsVisible = true;
                    Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                    AmountPanel.TranslateTo(0, -50);
                    ArrowImage.FadeTo(0);
                    ToAccountImage.FadeTo(0);
                    ToAccountLabel.FadeTo(0);
                    ToAccountSmallLabel.FadeTo(0);
                    ArrowImage.TranslateTo(-50, 0);
                    ToAccountImage.TranslateTo(-50, 0);
                    ToAccountLabel.TranslateTo(-50, 0);
                    ToAccountSmallLabel.TranslateTo(-50, 0);
                    if (this.ChoiceView != null)
                    {
                        this.ChoiceView.IsVisible = false;
                    }
                    if (ToAccountSelectionView != null)
                    {
                        ToAccountSelectionView.TranslationX = 0;
                        ToAccountSelectionView.IsVisible = true;
                        ToAccountSelectionView.FadeTo(1);
                    }
                    if (EnterAmountView != null)
                    {
                        EnterAmountView.IsVisible = true;
                        EnterAmountView.TranslateTo(0, 0);
                    }
                    BackgroundView.TranslateTo(0, 0);
                    AccountSelectionPanel.TranslateTo(0, 0);
                    PageTitleLabel.FadeTo(1);
                }
                else
                {
                    Pointer.IsVisible = true;
                    Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                    AmountPanel.TranslationX = 0;
                    AmountPanel.TranslationY = -50;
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
                    if (this.ChoiceView != null)
                    {
                        this.ChoiceView.IsVisible = false;
                    }
                    if (ToAccountSelectionView != null)
                    {
                        ToAccountSelectionView.TranslationX = 0;
                        ToAccountSelectionView.IsVisible = true;
                        ToAccountSelectionView.Opacity = 1;
                    }
                    if (EnterAmountView != null)
                    {
                        EnterAmountView.TranslationX = 0;
                        EnterAmountView.TranslationY = 0;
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
                // Any other target state is laid out by UpdateDisplay alone.
                _currentState = newState;
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Routes the on-screen back button through the same logic as the hardware back button.
        /// </summary>
        public void BackButtonTapped(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        /// <summary>
        /// Tapping the amount label reopens destination selection. BackToState's guards still
        /// apply, so nothing happens if the page is already in SelectToAccount, and the page pops
        /// if SelectToAccount is below _minimumState.
        /// </summary>
        public void AmountLabel_Clicked(object sender, EventArgs e)
        {
            BackToState(TransferPageState.SelectToAccount);
        }

        /// <summary>
        /// Maps each state to the one before it and always returns true, so the platform's own back
        /// handling never runs. Leaving the flow goes either to the overview page or pops,
        /// depending on PrinoMex.Current.IsNewOverviewGridPage.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // At or below the first allowed step there is no earlier step within this page to
            // return to.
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
                BackToState(TransferPageState.SelectToAccount);
            }
            else if (_currentState == TransferPageState.EnterAmount)
            {
                BackToState(TransferPageState.SelectFromAccount);
            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                // With IsSellAll, going back does not return to EnterAmount and goes straight to
                // SelectFromAccount.
                if(IsSellAll)
                    BackToState(TransferPageState.SelectFromAccount);
                else
                    BackToState(TransferPageState.EnterAmount);
            }
            else
            {
                // States not listed above leave the page in the same way as the first branch.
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
        /// Edits Amount as text, one key per call, and ignores events that are not NumPadEventArgs.
        /// Amount must be non-null here, since its Length and Contains are read directly.
        /// </summary>
        public void NumPad_Clicked(object sender, EventArgs e)
        {
            if (e is NumPadEventArgs)
            {
                var keyValue = (e as NumPadEventArgs).KeyValue;

                // A decimal point is added only once. On empty text it becomes "0.", and a second
                // point is dropped, so "12.5" stays "12.5".
                if (keyValue == ".")
                {
                    if (Amount == "")
                    {
                        Amount = "0.";
                    }
                    else if (!Amount.Contains("."))
                    {
                        Amount += ".";
                    }
                }
                else if (keyValue == "<")
                {
                    // Backspace removes the last character and does nothing on empty text; for
                    // example, "0." becomes "0".
                    if (Amount.Length > 0)
                    {
                        Amount = Amount.Substring(0, Amount.Length - 1);
                    }
                }
                else
                {
                    // A lone "0" is replaced by the next key, so 0 then 7 gives "7" rather than
                    // "07".
                    if (Amount == "0")
                    {
                        Amount = "";
                    }

                    var dotLoc = Amount.IndexOf('.');

                    // After the point only the fraction length is limited. With
                    // MaximumFractionDigits 2, "12.3" plus 4 gives "12.34" (fraction length
                    // 4-2-1=1, which is less than 2), and a further digit is dropped. Once a point
                    // exists, the integer limit is not checked again.
                    if (dotLoc >= 0)
                    {
                        var fractionLength = Amount.Length - dotLoc - 1;
                        if (fractionLength < MaximumFractionDigits)
                        {
                            Amount += keyValue;
                        }
                    }
                    else if (Amount.Length < MaximumIntegerDigits)
                    {
                        // Without a point the whole text is the integer part. With
                        // MaximumIntegerDigits 6, "123456" ignores a seventh digit but still
                        // accepts a point.
                        Amount += keyValue;
                    }
                }
            }
        }

        public void Note_Tapped(object sender, EventArgs e)
        {
            // Opens the note editor modally with the current Note and MaxLengthNote; the push is
            // not awaited.
            Navigation.PushModalAsync(new TransferNotePage(Note, MaxLengthNote));
        }

        /// <summary>
        /// Only defers to the base class; no page state is released here.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Refreshes the from-account list only when ChoiceView is currently a
        /// FromAccountSelectionView. Otherwise, including when it is null, the method completes at
        /// once.
        /// </summary>
        public async Task ReloadData()
        {
            if (ChoiceView is FromAccountSelectionView)
            {
                // The token comes from a new source that nothing here cancels, so the refresh runs
                // until Refresh itself finishes.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                await (ChoiceView as FromAccountSelectionView).Refresh(cancellationTokenSource.Token);
            }
        }
    }
}
