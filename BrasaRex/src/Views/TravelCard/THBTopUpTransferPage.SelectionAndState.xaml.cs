/*
 * Drives a multi-step transfer screen through the states SelectFromAccount, SelectToAccount,
 * EnterAmount and Preview, tracked in _currentState and compared by enum order against
 * _minimumState. Forward steps (OnFromAccountSelected, NextButton_Clicked) first ask _callback to
 * approve and stop if it declines. Backward steps go through BackToState, which either reverses
 * the earlier slide and fade or calls UpdateDisplay. Every visual change has two branches: a 250
 * ms TranslateTo/FadeTo when IAnimationService reports animations enabled, otherwise direct
 * assignment of the same end values. Amount is a string edited by NumPad_Clicked or preset
 * buttons; SavedAmount keeps the unformatted entry while the formatted value is shown in preview.
 */
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.ServicesRequest;
using BrasaRex.SharedGalmetor.Facility;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TravelCard.THBTopUp;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBTopUpTransferPage : ContentPage
    {
        /// <summary>
        /// Moves the page from account selection to amount entry. The to-account widgets slide in,
        /// the from-account list slides away, and the header shifts up.
        /// </summary>
        public async Task OnFromAccountSelected(object account)
        {
            FromAccount = account;

            // FromAccount is already assigned at this point, so if the callback returns false the
            // page keeps the new account but stays in its current state with no layout change.
            if (!await _callback?.OnFromAccountSelected(this, account)) return;

            _currentState = TransferPageState.EnterAmount;
            UpdateFromAccountDisplay();
            UpdateToAccountDisplay();
            UpdateBackNavigationBar();
            UpdateNextButton();

            YellowPointer.IsVisible = true;
            Pointer.IsVisible = false;

            // The dot key is offered only when decimals are allowed; with MaximumFractionDigits of
            // 0, amounts are whole numbers.
            NumPad.HasDotButton = MaximumFractionDigits > 0;

            // Start positions: the to-account widgets sit 50 units left and fully transparent, so
            // both branches below move them to offset 0 and opacity 1.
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
            
            // The TranslateTo and FadeTo calls are not awaited, so they run together over 250 ms
            // while this method continues. The else branch must set the same end values to keep
            // both modes in step.
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if(FromAccountSelectionView != null)
                    FromAccountSelectionView.TranslateTo(-100, 0, 250);

                ArrowImage.TranslateTo(0, 0, 250);
                ToAccountImage.TranslateTo(0, 0, 250);
                ToAccountLabel.TranslateTo(0, 0, 250);
                ToAccountSmallLabel.TranslateTo(0, 0, 250);

                ArrowImage.FadeTo(1, 250);
                ToAccountImage.FadeTo(1, 250);
                ToAccountLabel.FadeTo(1, 250);
                ToAccountSmallLabel.FadeTo(1, 250);

                // Moves the pointer left by a quarter of the screen width, e.g. a 400-wide screen
                // gives -100.
                YellowPointer.TranslateTo(-DeviceInfo.Current.ScreenWidth / 4, 0, 250);
            }
            else
            {
                if (FromAccountSelectionView != null)
                {
                    FromAccountSelectionView.TranslationX = -100;
                    FromAccountSelectionView.TranslationY = 0;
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

                YellowPointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                YellowPointer.TranslationY = 0;
            }
            // The amount panels start 50 units up and are brought down to 0 below.
            AmountPanel.TranslationY = -50;
            AmountEntryPanel.TranslationY = -50;

            // Resets offsets that NextButton_Clicked shifts to -100 when entering preview, so a
            // fresh amount entry starts with the keypad in place.
            NumPad.TranslationX = 0;
            AmountSelectionView.TranslationX = 0;
            AmountSelectionLabel.TranslationX = 0;

            PreviewPanel.IsVisible = false;

            if (FromAccountSelectionView != null)
                FromAccountSelectionView.IsVisible = false;

            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                AmountPanel.TranslateTo(0, 0, 250);
                AmountEntryPanel.TranslateTo(0, 0, 250);
                // Shifting the background and account panel up 55 and fading the title is undone
                // by BackToState, which returns them to 0 and opacity 1.
                BackgroundView.TranslateTo(0, -55, 250);
                AccountSelectionPanel.TranslateTo(0, -55, 250);
                PageTitleLabel.FadeTo(0, 250);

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

        /// <summary>
        /// In EnterAmount, this validates the amount through the callback, keeps the raw entry,
        /// formats it and shows the preview. In Preview, it hands the note to the confirm callback.
        /// </summary>
        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            if (_currentState == TransferPageState.EnterAmount)
            {
                // A false result from the callback leaves the page in EnterAmount with Amount
                // unchanged.
                if (!await _callback?.OnAmountSubmitted(this, Amount)) return;

                // Save back the amount entry (for case user go back from preview)
                SavedAmount = Amount;

                // Format Amount string
                try
                {
                    // Builds a format such as "{0:N2}" from MaximumFractionDigits; "1234.5"
                    // becomes "1,234.50" (separators follow the current culture). If the text
                    // cannot be converted, e.g. an empty string, the exception is swallowed and
                    // Amount keeps its raw value.
                    Amount = string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(Amount));
                    // Raised by hand so bindings on Amount pick up the formatted text.
                    OnPropertyChanged("Amount");
                }
                catch (Exception)
                {
                }

                // Preview page
                _currentState = TransferPageState.Preview;
                // State is already Preview here, so the back bar reflects the preview step before
                // any panel moves.
                UpdateBackNavigationBar();

                // isNewConfirm selects the preview layout. The new one rebuilds ConfirmLayout
                // rows; the old one only moves AmountPanel next to the preview.
                if (isNewConfirm)
                {
                    #region NewConfirm pushData
                    // The preview panel starts one screen width to the right and slides to 0,
                    // while the keypad and preset views move 100 units left.
                    PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                    PreviewPanel.IsVisible = true;
                    YellowPointer.IsVisible = false;

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        PreviewPanel.TranslateTo(0, 0, 250);
                        NumPad.TranslateTo(-100, 0, 250);
                        AmountSelectionView.TranslateTo(-100, 0, 250);
                        AmountSelectionLabel.TranslateTo(-100, 0, 250);
                    }
                    else
                    {
                        PreviewPanel.TranslationX = 0;
                        PreviewPanel.TranslationY = 0;
                        NumPad.TranslationX = -100;
                        NumPad.TranslationY = 0;
                        AmountSelectionView.TranslationX = -100;
                        AmountSelectionView.TranslationY = 0;
                        AmountSelectionLabel.TranslationX = -100;
                        AmountSelectionLabel.TranslationY = 0;
                    }
                    
                    ConfirmPanel.IsVisible = true;
                    LinePreview.IsVisible = false;
                    NoteIconLabel.IsVisible = false;
                    NoteIconImageWrapper.IsVisible = false;
                    NoteDetailLabel.IsVisible = false;
                    // Cleared first so returning to preview and pressing Next again does not
                    // duplicate the rows.
                    ConfirmLayout.Children.Clear();

                    // The Ref1 row is added only when Ref1 has text.
                    if (!string.IsNullOrEmpty(tranEntity.Ref1))
                    {
                        ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), TransferResources.scantopay_ref1, tranEntity.Ref1, null, 15));
                    }
                    if (!string.IsNullOrEmpty(tranEntity.Ref2))
                    {
                        // Ref2 is skipped when empty, and also for an e-donation whose Ref2 is
                        // exactly "0".
                        if (!(tranEntity.EDonation == true && tranEntity.Ref2 == "0"))
                        {
                            ConfirmLayout.Children.Add(new SYRORELConfirmView(null, TransferResources.scantopay_ref2, tranEntity.Ref2, null, 5));
                        }
                    }
                    // The fee row is always added, formatted with two decimals plus a sign and
                    // currency, e.g. TransferFee 15 shows "+15.00 THB".
                    ConfirmLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.scantopay_Fee, string.Format("+{0} THB", string.Format("{0:N2}", tranEntity.TransferFee)), null, 10));
                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();     
                    UpdateBackNavigationBar();
                    UpdateNextButton();
                    // Clears the full-screen waiting sign for this page once the confirm rows are
                    // built.
                    FullWaitingSign.RemoveWaitingSign(this);
                    #endregion
                }
                else
                {
                    #region OldConfirm pushData
                    PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                    PreviewPanel.IsVisible = true;
                    YellowPointer.IsVisible = false;

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        
                        PreviewPanel.TranslateTo(0, 0, 250);
                        // Target Y is -0.75·AmountPanel.Height + (AmountPreviewPanel.Height −
                        // AmountPanel.Height)/2 − 10. For heights 80 and 120 that is -60 + 20 − 10
                        // = -50.
                        AmountPanel.TranslateTo(0, -AmountPanel.Height *0.75 + (AmountPreviewPanel.Height- AmountPanel.Height) / 2 - 10, 250);
                        NumPad.TranslateTo(-100, 0, 250);
                        AmountSelectionView.TranslateTo(-100, 0, 250);
                        AmountSelectionLabel.TranslateTo(-100, 0, 250);
                        
                    }
                    else
                    {
                        PreviewPanel.TranslationX = 0;
                        PreviewPanel.TranslationY = 0;
                        AmountPanel.TranslationX = 0;
                        // Y here is (AmountPreviewPanel.Height − AmountPanel.Height)/2 − 10; for
                        // heights 80 and 120 that gives 20 − 10 = 10.
                        AmountPanel.TranslationY = (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10;
                        NumPad.TranslationX = -100;
                        NumPad.TranslationY = 0;
                        AmountSelectionView.TranslationX = -100;
                        AmountSelectionView.TranslationY = 0;
                        AmountSelectionLabel.TranslationX = -100;
                        AmountSelectionLabel.TranslationY = 0;
                    }
                    #endregion
                }
            }
            else if (_currentState == TransferPageState.Preview)
            {
                // The old and new confirm flows report the confirmed note to different callback
                // methods; nothing is awaited, so the page does not change state here.
                if(!isNewConfirm)
                {
                    _callback?.OnPreviewConfirmed(this, Note);
                }
                else
                {
                    _callback?.OnPreviewConfirmed_NextStep(this, Note);
                }
            }
        }

        /// <summary>
        /// Jumps back to from-account selection unless the from account is fixed for this page.
        /// </summary>
        public void FromAccountImage_Tapped(object sender, EventArgs e)
        {
                if (!FixedFromAccount)
                    BackToState(TransferPageState.SelectFromAccount);
        }

        /// <summary>
        /// Jumps back to to-account selection unless the to account is fixed.
        /// </summary>
        public void ToAccountImage_Tapped(object sender, EventArgs e)
        {
                if (!FixedToAccount)
                    BackToState(TransferPageState.SelectToAccount);
        }

        /// <summary>
        /// Returns to amount entry unless the amount is fixed.
        /// </summary>
        public void AmountLabel_Clicked(object sender, EventArgs e)
        {
            if (!FixedAmount)
                    BackToState(TransferPageState.EnterAmount);
        }

        /// <summary>
        /// Moves the page back to newState. It relies on the state enum's order: a target below
        /// _minimumState pops the page instead, except when going back to SelectFromAccount while
        /// ForceAllowChangeFromAccount is set.
        /// </summary>
        public void BackToState(TransferPageState newState)
        {
            if (_currentState == newState) return;

            if (newState < _minimumState)
            {
                if(newState == TransferPageState.SelectFromAccount && ForceAllowChangeFromAccount)
                {
                    // Allow to continue executing code below
                }
                else
                {
                    Navigation.PopAsync();
                    return;
                }
            }

            // Leaving amount entry or preview restores the raw entry, e.g. "1234.5" replaces the
            // shown "1,234.50", so keypad editing continues on plain digits. It is cleared so the
            // restore happens once.
            if (_currentState >= TransferPageState.EnterAmount && SavedAmount != null)
            {
                Amount = SavedAmount;
                OnPropertyChanged("Amount");
                SavedAmount = null;
            }

            // Going back to the first step drops the chosen accounts (the to account only when not
            // fixed) and the amount.
            if (newState == TransferPageState.SelectFromAccount)
            {
                FromAccount = null;
                if (!FixedToAccount)
                    ToAccount = null;
                Amount = string.Empty;

                PrepareFromAccountSelectionView();

                // From EnterAmount or Preview, this reverses the layout set up by
                // OnFromAccountSelected; from any other state it simply redraws through
                // UpdateDisplay.
                if (_currentState == TransferPageState.EnterAmount || _currentState == TransferPageState.Preview)
                {
                    _currentState = newState;
                    UpdateFromAccountDisplay();
                    UpdateToAccountDisplay();
                    UpdateAccountSelectionPanelVisibility();
                    UpdateBackNavigationBar();

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        // The plain pointer takes over at a quarter screen width left, and the
                        // yellow amount pointer is hidden.
                        Pointer.IsVisible = true;
                        YellowPointer.IsVisible = false;
                        Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslateTo(0, -50, 250);
                        AmountEntryPanel.TranslateTo(0, -50, 250);

                        if (FromAccountSelectionView != null)
                        {
                            // The list is made visible at opacity 0 before FadeTo so it fades in
                            // instead of popping up.
                            FromAccountSelectionView.Opacity = 0;
                            FromAccountSelectionView.IsVisible = true;
                            FromAccountSelectionView.FadeTo(1, 250);
                            FromAccountSelectionView.TranslationX = 0;
                        }

                        // Returns the background and account panel from -55 to 0 and restores the
                        // title hidden in OnFromAccountSelected.
                        BackgroundView.TranslateTo(0, 0, 250);
                        AccountSelectionPanel.TranslateTo(0, 0, 250);
                        PageTitleLabel.FadeTo(1, 250);
                    }
                    else
                    {
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = -50;
                        AmountEntryPanel.TranslationX = 0;
                        AmountEntryPanel.TranslationY = -50;

                        if (FromAccountSelectionView != null)
                        {
                            FromAccountSelectionView.Opacity = 0;
                            FromAccountSelectionView.IsVisible = true;
                            FromAccountSelectionView.Opacity = 1;
                            FromAccountSelectionView.TranslationX = 0;
                        }

                        BackgroundView.TranslationX = 0;
                        BackgroundView.TranslationY = 0;
                        AccountSelectionPanel.TranslationX = 0;
                        AccountSelectionPanel.TranslationY = 0;
                        PageTitleLabel.Opacity = 1;
                    }

                    // Notifies MessagingCenter subscribers of this message, with the page as
                    // sender, after the return to the first step.
                    MessagingCenter.Send<Object>(this, "rtp-request-back-state-1");
                }
                else
                {
                    _currentState = newState;
                    UpdateDisplay();
                }
            }
            else if (newState == TransferPageState.EnterAmount)
            {
                // Preview to EnterAmount reverses the NextButton_Clicked slide: the preview moves
                // a screen width right and the keypad, preset views and amount panel return to 0.
                // PreviewPanel stays visible but off screen.
                if (_currentState == TransferPageState.Preview)
                {
                    _currentState = newState;
                    UpdateBackNavigationBar();
                    UpdateNextButton();

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        PreviewPanel.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
                        AmountPanel.TranslateTo(0, 0, 250);
                        NumPad.TranslateTo(0, 0, 250);
                        AmountSelectionView.TranslateTo(0, 0, 250);
                        AmountSelectionLabel.TranslateTo(0, 0, 250);
                    }
                    else
                    {
                        PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                        PreviewPanel.TranslationY = 0;
                        AmountPanel.TranslationX = 0;
                        AmountPanel.TranslationY = 0;
                        NumPad.TranslationX = 0;
                        NumPad.TranslationY = 0;
                        AmountSelectionView.TranslationX = 0;
                        AmountSelectionView.TranslationY = 0;
                        AmountSelectionLabel.TranslationX = 0;
                        AmountSelectionLabel.TranslationY = 0;
                    }
                }
                else
                {
                    _currentState = newState;
                    UpdateDisplay();
                }
            }
            else
            {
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
        /// Always returns true, so the platform never performs its own back navigation. This method
        /// either leaves the page or steps back one state.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // At or before the first allowed step, the page is left, either to the overview grid
            // or by popping this page.
            if (_currentState <= _minimumState)
            {
                if(PrinoMex.Current.IsNewOverviewGridPage)
                    NavigationUtils.GoToOverviewPage();
                else
                    Navigation.PopAsync(true);

                return true;
            }

            if (_currentState == TransferPageState.Preview)
            {
                BackToState(TransferPageState.EnterAmount);
            }
            else if (_currentState == TransferPageState.EnterAmount)
            {
                // Both EnterAmount and SelectToAccount go back to SelectFromAccount, which
                // BackToState may turn into a pop if that state is below _minimumState.
                BackToState(TransferPageState.SelectFromAccount);
            }
            else if (_currentState == TransferPageState.SelectToAccount)
            {
                BackToState(TransferPageState.SelectFromAccount);
            }
            else
            {
                if(PrinoMex.Current.IsNewOverviewGridPage)
                    NavigationUtils.GoToOverviewPage();
                else
                    Navigation.PopAsync(true);
            }
            return true;
        }

        /// <summary>
        /// Edits Amount one key at a time. "." adds a decimal point, "&lt;" deletes, and any other
        /// key is appended as a digit within the digit limits.
        /// </summary>
        public void NumPad_Clicked(object sender, EventArgs e)
        {
            if (e is NumPadEventArgs)
            {               
                string key = ((NumPadEventArgs)e).KeyValue;

                // An empty amount gets "0." so the point always has a leading digit; a second
                // point is ignored.
                if (key == ".")
                {
                    // For placing 0 before dot
                    if (Amount == "")
                    {
                        Amount = "0.";
                    }
                    else if (!Amount.Contains("."))
                    {
                        Amount += ".";                       
                    }
                }
                else if (key == "<")
                {
                    // Backspace on an empty amount does nothing.
                    if (Amount.Length > 0)
                    {
                        Amount = Amount.Substring(0, Amount.Length-1);                        
                    }
                }
                else
                {
                    // A lone "0" is replaced by the next digit, so "0" then "5" gives "5" rather
                    // than "05"; "0." is not affected.
                    if (Amount == "0")
                    {
                        Amount = "";
                    }

                    int i = Amount.IndexOf('.');
                    if (i >= 0)
                    {
                        // has .

                        int l = Amount.Length - i - 1;
                        // With 2 fraction digits allowed, "12.3" plus "4" gives "12.34", and a
                        // further "5" is dropped because 2 digits already follow the point.
                        if (l < MaximumFractionDigits)
                        {
                            Amount += key;
                        }
                    }
                    else
                    {
                        // no .

                        if (Amount.Length < MaximumIntegerDigits)
                        {
                            Amount += key;
                        }
                    }
                }

                // Refreshed after every key so the Next button tracks the current amount.
                UpdateNextButton();
            }
        }

        /// <summary>
        /// A preset amount is formatted the same way as on preview, e.g. "500" becomes "500.00"
        /// with two fraction digits. If conversion fails, Amount keeps its previous value.
        /// </summary>
        public void AmountSelectionView_Clicked(object sender, AmountSelectEventArgs e)
        {
            string s = e.Amount;
            try
            {
                Amount = string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(s));
                OnPropertyChanged("Amount");
            }
            catch (Exception)
            {
            }            
            UpdateNextButton();
        }

        public void Note_Tapped(object sender, EventArgs e)
        {
            // Opens the note editor modally with the current note and its length limit.
            Navigation.PushModalAsync(new TransferNotePage(Note, MaxLengthNote));
        }

        public void AmountHeaderLabel_Tapped(object sender, EventArgs e)
        {
            // Forwards the tap to AmountHeaderLabelTapped subscribers with the original sender, if
            // any are attached.
            if (AmountHeaderLabelTapped != null)
                AmountHeaderLabelTapped(sender, e);
        }

        public void SetAmountHeaderLabel(string txt)
        {
            AmountHeaderLabel.Text = txt;
        }
        #region Available Amount
        private void UpdateAmountSelectionView()
        {
            // Run on the main thread because it toggles view visibility.
            Device.BeginInvokeOnMainThread(() =>
            {
                // A preset list replaces the keypad; the enter-amount button appears only when
                // _showEnterAmountButton is set. Without a list, only the keypad shows.
                if (_availableAmounts != null)
                {
                    AmountSelectionView.AvailableAmounts = _availableAmounts;

                    NumPad.IsVisible = false;
                    AmountSelectionView.IsVisible = true;
                    AmountSelectionLabel.IsVisible = true;
                    EnterAmountButton.IsVisible = _showEnterAmountButton;
                }
                else
                {
                    NumPad.IsVisible = true;
                    AmountSelectionView.IsVisible = false;
                    AmountSelectionLabel.IsVisible = false;
                    EnterAmountButton.IsVisible = false;
                }
            });
        }

        public void EnterAmountButton_Clicked(object sender, EventArgs e)
        {
            // Clears the typed amount and sets AvailableAmounts to null, then refreshes the Next
            // button.
            Amount = "";
            AvailableAmounts = null;
            UpdateNextButton();
        }
        #endregion

        protected override void OnDisappearing()
        {
            // Adds nothing beyond the base behaviour.
            base.OnDisappearing();
        }

        public async Task ReloadData()
        {
            // Refreshes only when the selection view is a FromAccountSelectionView; other view
            // types are left alone.
            if (FromAccountSelectionView is FromAccountSelectionView)
            {
                // The token source is local and never cancelled, so the refresh runs until Refresh
                // finishes.
                var cts = new CancellationTokenSource();
                await (FromAccountSelectionView as FromAccountSelectionView).Refresh(cts.Token);
            }
        }
    }
}
