/*
 * Runs the transfer page's step flow by switching _currentState between Choice, EnterAmount,
 * SelectToAccount and Preview, and by moving, fading and showing the panels for each step.
 * Choosing an option, submitting an amount or picking a destination account first asks _callback
 * to accept it, and stops without changing state when the callback returns false. UpdateDisplay
 * re-applies the full layout for the current state with no animation. The event handlers reach the
 * same end positions, animating them when IAnimationService reports animation enabled and setting
 * them directly otherwise. Once accepted, Amount holds the display-formatted value and SavedAmount
 * keeps the raw text it came from.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBWithdrawTransferPage : ContentPage
    {
        /// <summary>
        /// Sets every panel to its resting position for _currentState, with no animation. Because
        /// it is async void, callers cannot await it, and in the Preview confirm path everything
        /// after the awaited callback runs later.
        /// </summary>
        async void UpdateDisplay()
        {
            // The header, both account displays and the back bar are refreshed first, so the
            // state-specific layout below works from current values.
            UpdateBackNavigationBar();
            UpdateFromAccountDisplay();
            UpdateToAccountDisplay();
            // The two pointers mark the active step: Pointer serves Choice and SelectToAccount,
            // and YellowPointer serves EnterAmount. For example, on a 400-wide screen the Choice
            // offset is -100, a quarter of the width to the left.
            if (_currentState == TransferPageState.Choice)
            {
                // Offset Arrow to back of choice view.
                Pointer.TranslationX = -SAL.DeviceInfo.Current.ScreenWidth / 4.0f;

                // Arrow visible.
                Pointer.IsVisible = true;
                // YellowPointer is hidden here but still moved to the Choice offset, so it starts
                // from the left position when EnterAmount slides it in.
                YellowPointer.IsVisible = false;
                // Offset yellow arrow to choice view.
                YellowPointer.TranslationX = -SAL.DeviceInfo.Current.ScreenWidth / 4.0f;
            }
            else if (_currentState == TransferPageState.Preview)
            {
                // Preview shows neither pointer, because the preview panel covers the step area.
                Pointer.IsVisible = false;
                YellowPointer.IsVisible = false;
            }
            else if (_currentState == TransferPageState.EnterAmount)
            {
                Pointer.IsVisible = false;
                YellowPointer.IsVisible = true;
            }
            else
            {
                // Any other state, such as SelectFromAccount, shows Pointer and leaves its offset
                // where the last step put it.
                Pointer.IsVisible = true;
                YellowPointer.IsVisible = false;
            }

            UpdateAccountSelectionPanelVisibility();
            PrepareToAccountSelectionView();
            // Only Choice and SelectToAccount show the full header. Every other state shifts the
            // background and account panel up 55 units and hides the title, matching where the
            // handlers' animations end.
            if (_currentState == TransferPageState.Choice || _currentState == TransferPageState.SelectToAccount)
            {
                BackgroundView.TranslationY = 0;
                AccountSelectionPanel.TranslationY = 0;
                PageTitleLabel.Opacity = 1.0f;
            }
            else
            {
                BackgroundView.TranslationY = -55;
                AccountSelectionPanel.TranslationY = -55;
                PageTitleLabel.Opacity = 0;
            }

            // Choice puts the choice view back at its home position; ChoiceView can be null, so
            // each use is guarded.
            if (_currentState == TransferPageState.Choice)
            {
                PrepareChoiceView();
                if(ChoiceView != null)
                {
                    ChoiceView.IsVisible = true;
                    ChoiceView.TranslationX = 0;
                }
                PrepareToAccountSelectionView();

            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                PrepareToAccountSelectionView();
                if(ChoiceView != null)
                {
                    ChoiceView.IsVisible = false;
                ChoiceView.TranslationX = 0;
                }
                if(ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.IsVisible = true;
                    ToAccountSelectionView.Opacity = 1.0f;
                    ToAccountSelectionView.TranslationX = 0;
                }
            }
            else if(_currentState == TransferPageState.EnterAmount)
            {

            }
            else if (_currentState == TransferPageState.Preview)
            {
                // When isNewConfirm is set, the preview becomes a confirm screen: the note widgets
                // and preview line are hidden and the Next button reads CONFIRM.
                if(isNewConfirm)
                {
                    PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;
                    ConfirmPanel.IsVisible = true;

                    LinePreview.IsVisible = false;
                    NoteIconLabel.IsVisible = false;
                    NoteIconImageWrapper.IsVisible = false;
                    NoteDetailLabel.IsVisible = false;
                    NextButton.Text = BrasaRex.Resources.StringResources.button_CONFIRM;

                    // The current Amount is submitted again and awaited before the confirm rows
                    // are rebuilt; its result is not checked, so the rows are built even if it
                    // returns false.
                    await _callback?.OnAmountSubmitted(this, Amount);

                    // The rows are cleared first, so repeated calls never stack duplicate
                    // reference or fee rows.
                    ConfirmLayout.Children.Clear();
                    if(!String.IsNullOrEmpty(tranEntity.Ref1))
                    {
                       ConfirmLayout.Children.Add(new SYRORELConfirmView(
                            ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"),
                            BrasaRex.Resources.TransferResources.scantopay_ref1,
                            tranEntity.Ref1,
                            null,
                            15
                            ));
                    }
                    if(!String.IsNullOrEmpty(tranEntity.Ref2))
                    {
                        // Ref2 is shown unless EDonation is true and Ref2 is "0". For example, an
                        // e-donation with Ref2 "0" shows only Ref1 and the fee.
                        if (tranEntity.EDonation != true || tranEntity.Ref2 != "0")
                        {
                            ConfirmLayout.Children.Add(new SYRORELConfirmView(
                           null,
                           BrasaRex.Resources.TransferResources.scantopay_ref2,
                           tranEntity.Ref2,
                           null,
                           5
                           ));
                        }
                    }

                    // The fee row is always added. A TransferFee of 25 is formatted with N2 to
                    // "25.00" and shown as "+25.00 THB".
                    ConfirmLayout.Children.Add(new SYRORELConfirmView(
                            ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                            BrasaRex.Resources.TransferResources.scantopay_Fee,
                            string.Format("+{0} THB",string.Format("{0:N2}",tranEntity.TransferFee)),
                            null,
                            10
                            ));
                   

                    // The displays and the back bar are refreshed after the rows exist, and the
                    // waiting sign is removed only after the awaited callback has finished.
                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateBackNavigationBar();
                    UpdateNextButton();

                    FullWaitingSign.RemoveWaitingSign(this);
                }
                else
                {
                    this.PreviewPanel.IsVisible = true;
                    PreviewPanel.TranslationX = 0;
                    // The amount panel is centred in the preview area and then raised 10 units.
                    // For example, heights 200 and 120 give (200 - 120) / 2 - 10 = 30. This runs
                    // on the main thread after the current work, so it uses the measured heights.
                    Device.BeginInvokeOnMainThread(() => AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10);
                    // The amount-entry controls are parked 100 units to the left; the EnterAmount
                    // path returns them to 0.
                    NumPad.TranslationX = -100;
                    AmountSelectionView.TranslationX = -100;
                    AmountSelectionLabel.TranslationX = -100;
                }
               
            }
            // The Next button is refreshed last, after the state's panels are in place.
            UpdateNextButton();
        }

        /// <summary>
        /// Handles the user picking an option in the choice view. isSellAll with its amount skips
        /// manual entry and goes straight to SelectToAccount; otherwise the page moves to
        /// EnterAmount.
        /// </summary>
        public async Task OnChoiceViewSelected(bool isSellAll, string amount)
        {
            // The callback can veto the choice, and then the page stays in Choice with nothing
            // changed.
            if (!await _callback.OnChoiceViewSelected(this))
                return;
            
            // Init Amount
            if (IsTransferOutAll) // Previous is selected sell all
            {
                // Leaving sell-all clears the amount it had filled in, so manual entry starts
                // empty.
                Amount = string.Empty;
            }
            this.IsTransferOutAll = isSellAll;
            // Get current screen to anim.
            if (isSellAll)
            {
                // Can do further process in callback
                if (!await _callback.OnAmountSubmitted(this, amount))
                    return;
                // In the sell-all path the fixed amount must pass OnAmountSubmitted before the
                // state changes, just as a typed amount does in NextButton_Clicked.
                _currentState = TransferPageState.SelectToAccount;
                Amount = amount;
                SavedAmount = Amount;
                try
                {
                    // The amount is reformatted with the allowed number of decimals. With
                    // MaximumFractionDigits 2, "1234.5" becomes "1,234.50" under a culture that
                    // groups thousands with commas. If Convert.ToDecimal throws, the exception is
                    // swallowed and Amount keeps the raw text.
                    Amount = String.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                    this.OnPropertyChanged("Amount");
                }
                catch (Exception) { }
                // The account list starts one screen width to the right and the destination
                // widgets start 50 units left and transparent, so the code below can slide and
                // fade them in.
                PrepareToAccountSelectionView();
                if(ChoiceView != null)
                  ChoiceView.TranslationX = 0;
                if(ToAccountSelectionView != null)
                ToAccountSelectionView.TranslationX = SAL.DeviceInfo.Current.ScreenWidth;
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
                // TranslateTo and FadeTo are not awaited, so all these animations run at the same
                // time and the method continues at once.
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    if(ChoiceView != null)
                    ChoiceView.TranslateTo(-SAL.DeviceInfo.Current.ScreenWidth, 0);
                    if(ToAccountSelectionView != null)
                    ToAccountSelectionView.TranslateTo(0, 0);
                    ArrowImage.TranslateTo(0, 0);
                    ToAccountImage.TranslateTo(0, 0);
                    ToAccountLabel.TranslateTo(0, 0);
                    ToAccountSmallLabel.TranslateTo(0, 0);
                    ArrowImage.FadeTo(1);
                    ToAccountImage.FadeTo(1);
                    ToAccountLabel.FadeTo(1);
                    ToAccountSmallLabel.FadeTo(1);
                    // Pointer moves from the Choice offset of minus a quarter screen width to plus
                    // a quarter, marking the destination step.
                    Pointer.TranslateTo(SAL.DeviceInfo.Current.ScreenWidth / 4.0f, 0);
                }
                else
                {
                    // Without animation, the same end positions are set directly, including
                    // TranslationY, so nothing is left mid-way from an earlier animation.
                    if(ChoiceView != null)
                    {
                        ChoiceView.TranslationX = -SAL.DeviceInfo.Current.ScreenWidth;
                ChoiceView.TranslationY = 0;
                    }
                    if(ToAccountSelectionView != null)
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

                    // Move arrow image
                    Pointer.TranslationX = SAL.DeviceInfo.Current.ScreenWidth / 4.0f;
                    Pointer.TranslationY = 0;
                }
            }
            else
            {
                // Manual entry: the state is set before the refresh calls so that they draw the
                // EnterAmount variant.
                _currentState = TransferPageState.EnterAmount;
                UpdateFromAccountDisplay();
                UpdateToAccountDisplay();
                UpdateBackNavigationBar();
                UpdateNextButton();
                YellowPointer.IsVisible = true;
                Pointer.IsVisible = false;
                // The numeric pad offers a decimal point only when fractions are allowed. For
                // example, MaximumFractionDigits 0 gives an integer-only pad.
                NumPad.HasDotButton = MaximumFractionDigits > 0;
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
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    // The choice view is nudged 100 units left and is then hidden further down, so
                    // it never overlaps the amount panel.
                    if(ChoiceView != null)
                    ChoiceView.TranslateTo(-100, 0);
                    ArrowImage.TranslateTo(0, 0);
                    ToAccountImage.TranslateTo(0, 0);
                    ToAccountLabel.TranslateTo(0, 0);
                    ToAccountSmallLabel.TranslateTo(0, 0);
                    ArrowImage.FadeTo(1);
                    ToAccountImage.FadeTo(1);
                    ToAccountLabel.FadeTo(1);
                    ToAccountSmallLabel.FadeTo(1);
                    YellowPointer.TranslateTo(-SAL.DeviceInfo.Current.ScreenWidth / 4.0f, 0);
                }
                else
                {
                    if (ChoiceView != null)
                    {
                        ChoiceView.TranslationX = -100;
                        ChoiceView.TranslationY = 0;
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

                    // Move arrow image
                    YellowPointer.TranslationX = -SAL.DeviceInfo.Current.ScreenWidth / 4.0f;
                    YellowPointer.TranslationY = 0;
                }
                // The amount panels start 50 units above their place and slide down to 0. The
                // entry controls come back from the -100 offset the Preview layout gives them.
                AmountPanel.TranslationY = -50;
                AmountEntryPanel.TranslationY = -50;
                NumPad.TranslationX = 0;
                AmountSelectionView.TranslationX = 0;
                AmountSelectionLabel.TranslationX = 0;
                PreviewPanel.IsVisible = false;
                if(ChoiceView != null)
                {
                    ChoiceView.IsVisible = false;
                }

                // Animation
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    AmountPanel.TranslateTo(0, 0);
                    AmountEntryPanel.TranslateTo(0, 0);
                    BackgroundView.TranslateTo(0, -55);
                    AccountSelectionPanel.TranslateTo(0, -55);
                    PageTitleLabel.FadeTo(0);
                }
                else
                {
                    AmountPanel.TranslationX = 0;
                    AmountPanel.TranslationY = 0;
                    AmountEntryPanel.TranslationX = 0;
                    AmountEntryPanel.TranslationY = 0;
                    BackgroundView.TranslationX = 0;
                    BackgroundView.TranslationY = -55;
                    AccountSelectionPanel.TranslationX = 0;
                    AccountSelectionPanel.TranslationY = -55;
                    PageTitleLabel.Opacity = 0;
                }
            }
            // Both branches end by refreshing the back bar and the source account display for the
            // new state.
            UpdateBackNavigationBar();
            UpdateFromAccountDisplay();
        }

        /// <summary>
        /// Handles the pick of a destination account and moves the page to Preview once the
        /// callback accepts it.
        /// </summary>
        public async Task OnToAccountSelected(object account)
        {
            // ToAccount is stored before the callback runs, so it keeps the chosen account even
            // when the callback returns false and the state stays unchanged.
            ToAccount = account;

            if (!await _callback.OnToAccountSelected(this, account))
                return;

            // Move to preview page
            _currentState = TransferPageState.Preview;
            UpdateToAccountDisplay();
            UpdateBackNavigationBar();
            ChoiceView.IsVisible = false;
            // The preview panel starts one screen width to the right and slides in as the account
            // list slides out to the left.
            PreviewPanel.TranslationX = SAL.DeviceInfo.Current.ScreenWidth;
            PreviewPanel.IsVisible = true;
            YellowPointer.IsVisible = false;
            Pointer.IsVisible = false;
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                PreviewPanel.TranslateTo(0, 0);
                // The amount panel goes to the same centred offset that UpdateDisplay applies in
                // Preview.
                AmountPanel.TranslateTo(0, (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10);
                ToAccountSelectionView.TranslateTo(-SAL.DeviceInfo.Current.ScreenWidth, 0);
                BackgroundView.TranslateTo(0, -55);
                AccountSelectionPanel.TranslateTo(0, -55);
                PageTitleLabel.FadeTo(0);
            }
            else
            {
                PreviewPanel.TranslationX = 0;
                PreviewPanel.TranslationY = 0;
                AmountPanel.TranslationX = 0;
                AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;
                ToAccountSelectionView.TranslationX = -SAL.DeviceInfo.Current.ScreenWidth;
                ToAccountSelectionView.TranslationY = 0;
                BackgroundView.TranslationX = 0;
                BackgroundView.TranslationY = -55;
                AccountSelectionPanel.TranslationX = 0;
                AccountSelectionPanel.TranslationY = -55;
                PageTitleLabel.Opacity = 0;
            }
            // The Next button is refreshed once the Preview layout is in place.
            UpdateNextButton();
        }

        /// <summary>
        /// Acts on the Next button according to the state: in EnterAmount it submits the amount and
        /// moves to SelectToAccount, in Preview it asks for confirmation, and in any other state it
        /// does nothing.
        /// </summary>
        public async void NextButton_Clicked(object sender,EventArgs e)
        {
            if (_currentState == TransferPageState.EnterAmount)
            {
                // The typed amount must be accepted by the callback before anything changes.
                // SavedAmount then keeps the raw text before Amount is replaced by its formatted
                // form.
                if (!await _callback.OnAmountSubmitted(this, Amount))
                    return;
                SavedAmount = Amount;
                try
                {
                    Amount = String.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                    this.OnPropertyChanged("Amount");
                }
                catch (Exception) { }
                   
                // The state changes before the display updates, so they render SelectToAccount,
                // including which selection panels are visible.
                _currentState = TransferPageState.SelectToAccount;
                UpdateFromAccountDisplay();
                UpdateToAccountDisplay();
                UpdateAccountSelectionPanelVisibility();
                UpdateBackNavigationBar();
                Pointer.IsVisible = true;
                YellowPointer.IsVisible = false;
                // The account list fades in from opacity 0 while Pointer moves to the destination
                // offset and the header expands back to its full height.
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    Pointer.TranslateTo(SAL.DeviceInfo.Current.ScreenWidth / 4.0f, 0);
                    if(ToAccountSelectionView != null)
                    {
                        ToAccountSelectionView.Opacity = 0.0f;
                        ToAccountSelectionView.IsVisible = true;
                        ToAccountSelectionView.FadeTo(1);
                        ToAccountSelectionView.TranslateTo(0, 0);
                    }
                    BackgroundView.TranslateTo(0, 0);
                    AccountSelectionPanel.TranslateTo(0, 0);
                    PageTitleLabel.FadeTo(1);
                }
                else
                {
                    Pointer.TranslationX = SAL.DeviceInfo.Current.ScreenWidth / 4.0f;
                    if(ToAccountSelectionView != null)
                    {
                        ToAccountSelectionView.IsVisible = true;
                ToAccountSelectionView.Opacity = 1.0f;
                ToAccountSelectionView.TranslationX = 0;
                    }
                    BackgroundView.TranslationX = 0;
                    BackgroundView.TranslationY = 0;
                    AccountSelectionPanel.TranslationX = 0;
                    AccountSelectionPanel.TranslationY = 0;
                    PageTitleLabel.Opacity = 1;

                }
            }
            else if(_currentState == TransferPageState.Preview)
            {
                // Trigger confirmation page
                _callback?.OnPreviewConfirmed(this, Note);
            }
            
        }

        /// <summary>
        /// A tap on the source account goes back to SelectFromAccount unless FixedFromAccount locks
        /// it.
        /// </summary>
        public void FromAccountImage_Tapped(object sender, EventArgs e)
        {
            if (FixedFromAccount)
                return;
            BackToState(TransferPageState.SelectFromAccount);
        }

        /// <summary>
        /// A tap on the destination account goes back to SelectToAccount unless FixedToAccount
        /// locks it.
        /// </summary>
        public void ToAccountImage_Tapped(object sender, EventArgs e)
        {
            if (FixedToAccount)
                return;
            BackToState(TransferPageState.SelectToAccount);
        }

        /// <summary>
        /// A tap on the amount goes back to EnterAmount unless FixedAmount locks it.
        /// </summary>
        public void AmountLabel_Clicked(object sender, EventArgs e)
        {
            if (FixedAmount)
                return;
            BackToState(TransferPageState.EnterAmount);
        }
    }
}
