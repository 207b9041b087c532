/*
 * Steps a transfer page backwards through its states (from account, amount entry, to account,
 * preview) and handles amount input. BackToState clears the selections that belong to the steps
 * being undone, then moves, fades and shows or hides views based on both the target state and
 * _currentState, either animated or instantly depending on IAnimationService. OnBackButtonPressed
 * maps each current state to the state before it and calls BackToState, or leaves the page once
 * _currentState is at or below _minimumState. NumPad_Clicked and AmountSelectionView_Clicked build
 * the Amount string, and both finish with UpdateNextButton. The methods share _currentState,
 * Amount and SavedAmount, and their comparisons depend on the order of the TransferPageState
 * values.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System.Threading;

namespace BrasaRex.Views.TravelCard
{
    public partial class THBWithdrawTransferPage : ContentPage
    {
        /// <summary>
        /// Backs to state.
        /// </summary>
        /// <param name="newState">New state.</param>
        public void BackToState(TransferPageState newState)
        {
            // Going back to the state already shown does nothing, so animations are not replayed.
            if(_currentState == newState)
            {
                return;
            }
            // A target below _minimumState normally means the flow has no earlier step here, so
            // the page is popped instead. The one exception is SelectFromAccount with
            // ForceAllowChangeFromAccount set, which falls through and resets the page to account
            // selection.
            if(newState < _minimumState)
            {
                if(newState == TransferPageState.SelectFromAccount && ForceAllowChangeFromAccount)
                {
                    
                }
                else
                {
                    Navigation.PopAsync();
                    return;
                }
                
            }

            //Restore amount since previous state was enter amount or preview.
            if (_currentState >= TransferPageState.EnterAmount && SavedAmount != null)
            {
                // A SavedAmount is only restored when leaving EnterAmount or a later state.
                // Setting it back to null stops a later back step from restoring it again.
                Amount = SavedAmount;
                OnPropertyChanged(nameof(Amount));
                SavedAmount = null;
            }

            if (newState == TransferPageState.SelectFromAccount)
            {
                // Going back to the from-account step undoes every later choice. ToAccount is kept
                // only when FixedToAccount is set, and both selection views are rebuilt before
                // they are shown again.
                FromAccount = null;
                if (!FixedToAccount)
                {
                    ToAccount = null;
                }

                PrepareChoiceView();
                PrepareToAccountSelectionView();

                Amount = string.Empty;

                // The layout change depends on where the page is coming from. From SelectToAccount
                // the to-account summary is pushed out and the choice view is brought back.
                if (_currentState == TransferPageState.SelectToAccount)
                {
                    _currentState = newState;

                    UpdateBackNavigationBar();

                    YellowPointer.IsVisible = false;

                    //Reset the selection view.
                    ArrowImage.TranslationX = 0d;
                    ToAccountImage.TranslationX = 0d;
                    ToAccountLabel.TranslationX = 0d;
                    ToAccountSmallLabel.TranslationX = 0d;

                    // The four to-account items were just set back to 0, so the animated branch
                    // slides them from rest to -50 while fading them out. The instant branch sets
                    // the same end values directly.
                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        //Animation
                        ArrowImage.FadeTo(0);
                        ToAccountImage.FadeTo(0);
                        ToAccountLabel.FadeTo(0);
                        ToAccountSmallLabel.FadeTo(0);

                        ArrowImage.TranslateTo(-50, 0);
                        ToAccountImage.TranslateTo(-50, 0);
                        ToAccountLabel.TranslateTo(-50, 0);
                        ToAccountSmallLabel.TranslateTo(-50, 0);

                        if (ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 1;
                            ChoiceView.IsVisible = true;
                            ChoiceView.TranslateTo(0, 0);
                        }

                        if (ToAccountSelectionView != null)
                        {
                            ToAccountSelectionView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0);
                        }

                        // Puts the pointer a quarter screen to the left, under the from-account
                        // half. On a 400-wide screen that is -100.
                        Pointer.TranslateTo(-DeviceInfo.Current.ScreenWidth / 4, 0);
                    }
                    else
                    {
                        //Without animation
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

                        if (ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 1;
                            ChoiceView.IsVisible = true;
                            ChoiceView.TranslationX = 0;
                            ChoiceView.TranslationY = 0;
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
                else if (_currentState == TransferPageState.EnterAmount
                    || _currentState == TransferPageState.Preview)
                {
                    // Coming back from amount entry or preview reverses the EnterAmount layout.
                    // The background and account panel move back from their -55 offset, and the
                    // page title fades back in.
                    _currentState = newState;
                    UpdateAccountSelectionPanelVisibility();
                    UpdateBackNavigationBar();

                    // The white pointer takes over from the yellow amount pointer and sits over
                    // the from-account half at -ScreenWidth / 4.
                    Pointer.IsVisible = true;
                    Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                    YellowPointer.IsVisible = false;

                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        //Animation

                        if (ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 0;
                            ChoiceView.IsVisible = true;
                            ChoiceView.FadeTo(1);
                            ChoiceView.TranslateTo(0, 0);
                        }

                        if (ToAccountSelectionView != null)
                        {
                            this.ToAccountSelectionView.IsVisible = true;
                            this.ToAccountSelectionView.Opacity = 1;
                            ToAccountSelectionView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0);
                        }

                        BackgroundView.TranslateTo(0, 0);
                        AccountSelectionPanel.TranslateTo(0, 0);
                        PageTitleLabel.FadeTo(1);
                    }
                    else
                    {
                        //Without animation
                        if (ChoiceView != null)
                        {
                            this.ChoiceView.Opacity = 0;
                            ChoiceView.IsVisible = true;
                            this.ChoiceView.Opacity = 1;
                            ChoiceView.TranslationX = 0;
                        }

                        if (ToAccountSelectionView != null)
                        {
                            this.ToAccountSelectionView.IsVisible = true;
                            this.ToAccountSelectionView.Opacity = 1;
                            ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
                        }

                        BackgroundView.TranslationX = 0;
                        BackgroundView.TranslationY = 0;
                        AccountSelectionPanel.TranslationX = 0;
                        AccountSelectionPanel.TranslationY = 0;
                        PageTitleLabel.Opacity = 1;
                    }

                    // This MessagingCenter notification is sent only on this path, after the views
                    // have been repositioned.
                    MessagingCenter.Send<object>(this, "rtp-request-back-state-1");
                }
                else
                {
                    // Any other current state has no dedicated transition, so UpdateDisplay
                    // rebuilds the layout from the new state.
                    _currentState = newState;
                    UpdateDisplay();
                }
            }
            else if(newState == TransferPageState.SelectToAccount)
            {
                // ToAccount is always cleared and the selection view rebuilt. Only when coming
                // from Preview are _currentState and the layout changed; from any other state
                // _currentState stays as it was.
                ToAccount = null;

                PrepareToAccountSelectionView();

                if (_currentState == TransferPageState.Preview)
                {
                    _currentState = newState;
                    UpdateAccountSelectionPanelVisibility();
                    UpdateBackNavigationBar();


                    if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                    {
                        //Animation
                        Pointer.IsVisible = true;
                        // The pointer mirrors its from-account position and sits a quarter screen
                        // to the right, for example +100 on a 400-wide screen.
                        Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;

                        if (ChoiceView != null)
                        {
                            this.ChoiceView.IsVisible = false;
                        }

                        if (ToAccountSelectionView != null)
                        {
                            // The selection view is placed at 0 before it is shown, so only its
                            // opacity animates, not its position.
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
                        //Without animation
                        Pointer.IsVisible = true;
                        Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;

                        if (ChoiceView != null)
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
            }
            else if (newState == TransferPageState.EnterAmount)
            {
                _currentState = newState;
                UpdateBackNavigationBar();
                UpdateNextButton();

                // The decimal point key is offered only when fractional digits are allowed. With
                // MaximumFractionDigits of 0 the amount stays a whole number.
                NumPad.HasDotButton = MaximumFractionDigits > 0;

                // The yellow pointer starts on the right quarter and ends on the left quarter:
                // slid there when animating, placed there directly otherwise.
                YellowPointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                YellowPointer.IsVisible = true;
                Pointer.IsVisible = false;

                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    //Animation
                    if (ToAccountSelectionView != null)
                    {
                        ToAccountSelectionView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0);
                    }
                    YellowPointer.TranslateTo(-DeviceInfo.Current.ScreenWidth / 4, 0);
                }
                else
                {
                    //Without animation
                    if (ToAccountSelectionView != null)
                    {
                        ToAccountSelectionView.TranslationX = -100;
                        ToAccountSelectionView.TranslationY = 0;
                    }
                    YellowPointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                    YellowPointer.TranslationY = 0;

                }

                // The amount panels start 50 above their resting place so the slide to 0 below
                // reads as a drop-in. The background and account panel rise by 55 and the title
                // fades out, which the EnterAmount/Preview branch above undoes.
                AmountPanel.TranslationY = -50;
                AmountEntryPanel.TranslationY = -50;
                NumPad.TranslationX = 0;
                AmountSelectionView.TranslationX = 0;
                AmountSelectionLabel.TranslationX = 0;
                PreviewPanel.IsVisible = false;

                //No need to check visibility but we hide it all the same.
                if(ToAccountSelectionView != null)
                {
                    ToAccountSelectionView.IsVisible = false;
                }

                // The animation setting is read again here, so both layout blocks in this branch
                // follow the same check.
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
            else
             {
                 // Targets with no dedicated branch, such as Preview, just take the new state and
                 // let UpdateDisplay lay the page out.
                 _currentState = newState;
                 UpdateDisplay();
             }
        }

        /// <summary>
        /// Sends the on-screen back button through the same logic as the hardware back button.
        /// </summary>
        public void BackButtonTapped(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        protected override bool OnBackButtonPressed()
        {
            // At or below the first step this page allows, back leaves the page. It goes to the
            // overview page when PrinoMex.Current.IsNewOverviewGridPage is set, and pops the
            // navigation stack otherwise.
            if (_currentState <= _minimumState) // Back to the previous page
            {
                if (PrinoMex.Current.IsNewOverviewGridPage)
                {
                    NavigationUtils.GoToOverviewPage();
                }
                else
                {
                    Navigation.PopAsync(true);
                }
                return true;
            }

            if (_currentState == TransferPageState.Preview) // Back to the to-account selection
            {
                BackToState(TransferPageState.SelectToAccount);
            }
            else if (_currentState == TransferPageState.EnterAmount) // Back to account selection form. Go back from second phrase
            {
                BackToState(TransferPageState.SelectFromAccount);
            }
            else if (_currentState == TransferPageState.SelectToAccount) // Back to amount entry form
            {
                // When IsTransferOutAll is set, back from the to-account step skips amount entry
                // and returns to from-account selection.
                if (IsTransferOutAll)
                {
                    BackToState(TransferPageState.SelectFromAccount);
                    return true;
                }
                BackToState(TransferPageState.EnterAmount);
            }
            else
            {
                // Any other state, such as SelectFromAccount above the minimum, leaves the page
                // the same way as the first branch.
                if (PrinoMex.Current.IsNewOverviewGridPage)
                {
                    NavigationUtils.GoToOverviewPage();
                }
                else
                {
                    Navigation.PopAsync(true);
                }
            }

            // Returning true tells Xamarin.Forms that the back press was handled, so the
            // platform's default back navigation is suppressed.
            return true;
        }

        public void NumPad_Clicked(object sender, EventArgs e)
        {
            // Events that do not carry NumPadEventArgs are ignored, and the Next button is not
            // updated for them.
            if (e is NumPadEventArgs args)
            {
                string key = args.KeyValue;

                if (key == ".")
                {
                    // A leading point becomes "0." so the amount never starts with a bare
                    // separator. A second point is ignored once one is present.
                    if (this.Amount == "")
                    {
                        this.Amount = "0.";
                    }
                    else if(!this.Amount.Contains("."))
                    {
                        this.Amount += ".";
                    }
                }
                else if (key == "<")
                {
                    // "<" deletes the last character. On an empty amount it does nothing.
                    if (this.Amount.Length > 0)
                    {
                        this.Amount = this.Amount.Substring(0, this.Amount.Length - 1);
                    }
                }
                else
                {
                    // A lone "0" is dropped before a digit is appended, so pressing 5 after 0
                    // gives "5", not "05".
                    if (this.Amount == "0")
                    {
                        this.Amount = "";
                    }

                    // Digits after the point are capped at MaximumFractionDigits. With a cap of 2,
                    // "12.3" (point at index 2, 4 - 2 - 1 = 1 digit) becomes "12.34", and a
                    // further digit is ignored because 2 is not below 2. Without a point, the
                    // whole string length is capped by MaximumIntegerDigits, so "123" with a cap
                    // of 3 rejects a fourth digit.
                    int dotIndex = this.Amount.IndexOf('.');
                    if (dotIndex >= 0)
                    {
                        if (this.Amount.Length - dotIndex - 1 < MaximumFractionDigits)
                        {
                            this.Amount += key;
                        }
                    }
                    else
                    {
                        if (this.Amount.Length < MaximumIntegerDigits)
                        {
                            this.Amount += key;
                        }
                    }
                }

                // Runs after every accepted key, and also after ignored ones.
                UpdateNextButton();
            }
        }

        public void AmountSelectionView_Clicked(object sender, Transfer.AmountSelectEventArgs e)
        {
            string amountStr = e.Amount;

            try
            {
                // The preset amount is formatted with as many decimals as the amount allows. For
                // example, "1500" with MaximumFractionDigits of 2 becomes "{0:N2}", which gives
                // "1,500.00" in a culture that uses comma grouping. If the string cannot be
                // converted, the exception is swallowed and Amount keeps its previous value.
                Amount = string.Format("{0:N" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(amountStr));
                OnPropertyChanged(nameof(Amount));
            }
            catch (Exception)
            {
                
            }

            // Runs whether or not the conversion succeeded.
            UpdateNextButton();
        }

        public void Note_Tapped(object sender, EventArgs e)
        {
            // Opens the note editor as a modal page, passing the current Note and the length limit
            // MaxLengthNote.
            Navigation.PushModalAsync(new TransferNotePage(Note, MaxLengthNote));
        }

        public void AmountHeaderLabel_Tapped(object sender, EventArgs e)
        {
            // Forwards the tap to any subscribers of AmountHeaderLabelTapped. With no subscribers,
            // the null-conditional call does nothing.
            AmountHeaderLabelTapped?.Invoke(sender, e);
        }

        public void SetAmountHeaderLabel(string txt)
        {
            AmountHeaderLabel.Text = txt;
        }

        private void UpdateAmountSelectionView()
        {
            // Wrapped in BeginInvokeOnMainThread so the visibility changes run on the UI thread
            // whichever thread calls this method.
            Device.BeginInvokeOnMainThread(() =>
            {
                // A non-null preset list replaces the NumPad with tappable amounts. The
                // EnterAmountButton, which switches back to free entry, is shown only when
                // _showEnterAmountButton is set.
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
            // Switches from preset amounts to free entry by clearing Amount and AvailableAmounts.
            // When _availableAmounts is null, UpdateAmountSelectionView shows the NumPad instead
            // of the preset list.
            this.Amount = "";
            AvailableAmounts = null;

            UpdateNextButton();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public async Task ReloadData()
        {
            // Only refreshes when the to-account view is a FromAccountSelectionView. A new
            // CancellationTokenSource is made for each call and its token is passed to Refresh.
            if (ToAccountSelectionView is FromAccountSelectionView)
            {
                var cancelTokenSource = new CancellationTokenSource();
                await (ToAccountSelectionView as FromAccountSelectionView).Refresh(cancelTokenSource.Token);
            }
        }
    }
}
