/*
 * Handles backward navigation and amount entry for the transfer page. BackToState moves the page
 * to an earlier TransferPageState and clears choices made in later steps. It animates view
 * positions when IAnimationService reports animations enabled, and otherwise sets the positions
 * directly. OnBackButtonPressed serves both the hardware back key and BackButtonTapped: it picks
 * the target state from the current state and flow flags, or leaves the page once the current
 * state is at _minimumState. NumPad_Clicked and AmountSelectionView_Clicked edit the amount text
 * and then refresh the next button.
 */
using System;
using System.Linq;
using BrasaRex.AppText;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Managers;
using BrasaRex.SAL;
using BrasaRex.Utils;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Statement.FSS;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.DTO.Model;
using BrasaRex.DTO.Service;
using BrasaRex.Views.TransferLanding;
using BrasaRex.Views.BuyFund;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Extensions;
using BrasaRex.SAL.Analytics;
using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace BrasaRex.Views.Transfer
{	
	public partial class TransferPage : ContentPage
	{
		/// <summary>
		/// Lower enum values are earlier steps, so any newState at or after the current state
		/// returns without change. The sections below are chosen first by newState and then by the
		/// state being left, because the positions to restore differ for each source state.
		/// </summary>
		public void BackToState(TransferPageState newState)
		{
			// No backward transition needed.
			if(_currentState <= newState) return;

			// A target below _minimumState is refused unless it is source selection and
			// ForceAllowChangeFromAccount is set.
			if (newState < _minimumState)
			{
				if (newState == TransferPageState.SelectFromAccount && ForceAllowChangeFromAccount)
				{
					// Continue with the transition.
				}
				else
				{
					// When the floor is NewWealthEnterAmount the request is dropped and the page
					// stays; for any other floor the page itself is popped.
					if (_minimumState == TransferPageState.NewWealthEnterAmount)
					{
						return;
					}
					else
					{
						Navigation.PopAsync();
						return;
					}
				}
			}

			// Restore amount once.
			if (_currentState == TransferPageState.EnterAmount || _currentState == TransferPageState.Preview || _currentState == TransferPageState.NewWealthEnterAmount)
			{
				// Leaving an amount step puts back any amount saved earlier; the saved copy is
				// then set to null so a later back step cannot apply it again.
				if (SavedAmount != null)
				{
					this.Amount = SavedAmount;
					// Change notification is raised explicitly so bound controls show the restored
					// text.
					this.OnPropertyChanged(nameof(Amount));
					SavedAmount = null;
				}

				// LocalAmount follows the same restore-once rule.
				if (SavedLocalAmount != null)
				{
					this.LocalAmount = SavedLocalAmount;
					this.OnPropertyChanged(nameof(LocalAmount));
					SavedLocalAmount = null;
				}
				
			}

			if (newState == TransferPageState.SelectFromAccount)
			{
				// Returning to source selection discards the source, and the destination too
				// unless FixedToAccount is set, then rebuilds both selection views before any of
				// them is moved.
				FromAccount = null;
				if(!FixedToAccount)
					ToAccount = null;
				PrepareFromAccountSelectionView();
				PrepareToAccountSelectionView();
				
				// Coming from destination selection only the destination header, the two selection
				// views and the pointer move; the amount panels are not touched.
				if (_currentState == TransferPageState.SelectToAccount)
				{
					_currentState = newState;

					UpdateFromAccountDisplay();
					UpdateBackNavigationBar();
					
					// Offsets are reset to 0 first so the slide to -50 starts from the resting
					// position even if an earlier animation left them elsewhere.
					ArrowImage.TranslationX = 0;
					ToAccountImage.TranslationX = 0;
					ToAccountLabel.TranslationX = 0;
					ToAccountSmallLabel.TranslationX = 0;

					if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
					{
						// None of these animations are awaited, so the fades and slides run
						// together and the method returns before they finish.
						ArrowImage.FadeTo(0, 250);
						ToAccountImage.FadeTo(0, 250);
						ToAccountLabel.FadeTo(0, 250);
						ToAccountSmallLabel.FadeTo(0, 250);
						
						ArrowImage.TranslateTo(-50, 0, 250);
						ToAccountImage.TranslateTo(-50, 0, 250);
						ToAccountLabel.TranslateTo(-50, 0, 250);
						ToAccountSmallLabel.TranslateTo(-50, 0, 250);
						
						// Bring From Account Selection view into the active area
						if (FromAccountSelectionView != null)
						{
							FromAccountSelectionView.Opacity = 1;
							FromAccountSelectionView.IsVisible = true;
							FromAccountSelectionView.TranslateTo(0, 0, 250);
						}
						
						// Move To Account Selection View to the right 
						if (ToAccountSelectionView != null)
						{
							ToAccountSelectionView.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
						}
						
						// The pointer goes to -ScreenWidth/4, e.g. -100 on a 400-wide screen, the
						// offset used for the source step; destination selection uses
						// +ScreenWidth/4.
						Pointer.TranslateTo(-DeviceInfo.Current.ScreenWidth/4, 0, 250);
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
						
						//From Account
						if (FromAccountSelectionView != null)
						{
							FromAccountSelectionView.Opacity = 1;
							FromAccountSelectionView.IsVisible = true;
							FromAccountSelectionView.TranslationX = 0;
							FromAccountSelectionView.TranslationY = 0;
						}
						
						//To Account
						if (ToAccountSelectionView != null)
						{
							ToAccountSelectionView.TranslationX = -DeviceInfo.Current.ScreenWidth;
							ToAccountSelectionView.TranslationY = 0;
						}

						Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth/4;
						Pointer.TranslationY = 0;
					}
					return;
				}

				if (_currentState == TransferPageState.EnterAmount || _currentState == TransferPageState.Preview
					|| _currentState == TransferPageState.NewWealthEnterAmount)
				{
					// For QRX cross-border previews the amount panel is parked 100 up, and the
					// animated path below leaves it there instead of sliding it to -50.
					if (IsQRXCrossBorder && _currentState == TransferPageState.Preview)
					{
						AmountPanel.TranslationX = 0;
						AmountPanel.TranslationY = -100;
					}
					// _lastState records which amount step was left; the NewWealth checks below
					// and in later back steps read it.
					_lastState = _currentState;
					_currentState = newState;

					UpdateFromAccountDisplay();
					UpdateToAccountDisplay();
					UpdateAccountSelectionPanelVisibility();
					UpdateBackNavigationBar();

					if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
					{
						Pointer.IsVisible = true;
						Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth/4;
						
						if (!IsQRXCrossBorder)
						{
							AmountPanel.TranslateTo(0, -50, 250);
						}
						
						AmountEntryPanel.TranslateTo(0, -50, 250);
						
						// Restore From Account View.
						if (FromAccountSelectionView != null)
						{
							FromAccountSelectionView.Opacity = 0;
							FromAccountSelectionView.IsVisible = true;
							
							FromAccountSelectionView.FadeTo(1, 250);
							FromAccountSelectionView.TranslationX = 0;
						}
						
						// Move the To Account View to the right.
						if (ToAccountSelectionView != null)
						{
							ToAccountSelectionView.IsVisible = true;
							ToAccountSelectionView.Opacity = 1;
							ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
						}


						// Denture flow keeps the background and selection panel raised by 55;
						// otherwise they return to 0, except after NewWealthEnterAmount, where the
						// panel rises 55 and the pointer is hidden.
						if (IsDentureFlow)
						{
							BackgroundView.TranslateTo(0,-55,250);
							AccountSelectionPanel.TranslateTo(0,-55,250);
						}
						else
						{
							BackgroundView.TranslateTo(0,0,250);
							AccountSelectionPanel.TranslateTo(0,0,250);
							if (_lastState == TransferPageState.NewWealthEnterAmount)
							{
								AccountSelectionPanel.TranslateTo(0,-55,250);
								Pointer.IsVisible = false;
							}
						}
						

						PageTitleLabel.FadeTo(1, 250);
					}
					else
					{
						Pointer.IsVisible = true;
						Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth/4;
						AmountPanel.TranslationX = 0;
						AmountPanel.TranslationY = -50;
						AmountEntryPanel.TranslationX = 0;
						AmountEntryPanel.TranslationY = -50;
						
						// Without animation, a return from NewWealthEnterAmount puts the amount
						// entry panel 55 down instead of 50 up.
						if (_lastState == TransferPageState.NewWealthEnterAmount)
						{
							AmountEntryPanel.TranslationY = 55;
						}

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
							ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
						}

						if (IsDentureFlow)
						{
							BackgroundView.TranslationX = 0;
							BackgroundView.TranslationY = -55;
							AccountSelectionPanel.TranslationX = 0;
							AccountSelectionPanel.TranslationY = -55;
						}
						else
						{
							BackgroundView.TranslationX = 0;
							BackgroundView.TranslationY = 0;
							AccountSelectionPanel.TranslationX = 0;
							AccountSelectionPanel.TranslationY = 0;
						}
						
						PageTitleLabel.Opacity = 1;
						
						

					}
					
					// Subscribers to this message name with sender type object are notified that
					// the page went back to source selection from an amount step.
					MessagingCenter.Send<object>(this, "rtp-request-back-state-1");
					return;
				}

				// Any other source state gets the full UpdateDisplay refresh; the asset image is
				// reloaded when _lastState, as recorded by an earlier back step, is
				// NewWealthEnterAmount.
				_currentState = newState;
				UpdateDisplay();

				if (_lastState == TransferPageState.NewWealthEnterAmount)
				{
					GetAssetCompImage();
				}
				return;
			}

			if(newState == TransferPageState.SelectToAccount)
			{
				// Going back to destination selection resets the note, replaces the schedule
				// through NewSchedule and clears the destination, refreshing each display.
				Note = null;
				UpdateNoteDisplay();
				
                NewSchedule();
                UpdateScheduleDisplay();
                
                ToAccount = null;
				PrepareToAccountSelectionView();
				
				// Only EnterAmount and Preview get the hand-positioned transition;
				// NewWealthEnterAmount and other states fall through to UpdateDisplay. The source
				// view is hidden rather than slid, and the pointer goes to +ScreenWidth/4.
				if (_currentState == TransferPageState.EnterAmount || _currentState == TransferPageState.Preview)
				{
					_currentState = newState;

					UpdateToAccountDisplay();
					UpdateAccountSelectionPanelVisibility();
					UpdateBackNavigationBar();

					if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
					{
						Pointer.IsVisible = true;
						Pointer.TranslationX = DeviceInfo.Current.ScreenWidth/4;

						AmountPanel.TranslateTo(0, -50, 250);
						AmountEntryPanel.TranslateTo(0, -50, 250);
						
						// Hide From Account Selection View.
						if (FromAccountSelectionView != null)
						{
							FromAccountSelectionView.IsVisible = false;
						}
						
						// Restore To Account Selection View
						if (ToAccountSelectionView != null)
						{
							ToAccountSelectionView.TranslationX = 0;
							ToAccountSelectionView.IsVisible = true;
							ToAccountSelectionView.FadeTo(1, 250);
						}

						BackgroundView.TranslateTo(0,0,250);
						AccountSelectionPanel.TranslateTo(0,0,250);
						
						PageTitleLabel.FadeTo(1, 250);
					}
					else
					{
						Pointer.IsVisible = true;
						Pointer.TranslationX = DeviceInfo.Current.ScreenWidth/4;
						AmountPanel.TranslationX = 0;
						AmountPanel.TranslationY = -50;
						AmountEntryPanel.TranslationX = 0;
						AmountEntryPanel.TranslationY = -50;
						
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
					
					return;
				}
				
				_currentState = newState;
				UpdateDisplay();
				return;
			}
			
			if(newState == TransferPageState.EnterAmount)
			{
				// From Preview, the preview, new amount entry and bill alert panels move one
				// screen width right, while the amount panel, numpad and preset amount views
				// return to 0.
				if (_currentState == TransferPageState.Preview)
				{
					_currentState = newState;

					UpdateBackNavigationBar();
					UpdateNextButton();

					if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
					{
						PreviewPanel.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
						NewAmountEntryPanel.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
						SubMenuBillAlert.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
						
                        AmountPanel.TranslateTo(0, 0, 250);
						NumPad.TranslateTo(0, 0, 250);
						AmountSelectionView.TranslateTo(0, 0, 250);
						AmountSelectionLabel.TranslateTo(0, 0, 250);
                        
                        if (IsQRXCrossBorder)
                        {
	                        // In the animated path the cross-border panel also slides off to the
	                        // right.
	                        STCrossBorder.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
                        }
					}
					else
					{
						PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
						PreviewPanel.TranslationY = 0;

						NewAmountEntryPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
						NewAmountEntryPanel.TranslationY = 0;
						
						AmountPanel.TranslationX = 0;
						AmountPanel.TranslationY = 0;
						NumPad.TranslationX = 0;
						NumPad.TranslationY = 0;
						AmountSelectionView.TranslationX = 0;
						AmountSelectionView.TranslationY = 0;
						AmountSelectionLabel.TranslationX = 0;
						AmountSelectionLabel.TranslationY = 0;

                        SubMenuBillAlert.TranslationX = DeviceInfo.Current.ScreenWidth;
                        SubMenuBillAlert.TranslationY = 0;
					}
					

					return;
				}

				_currentState = newState;
				UpdateDisplay();
				
				return;
			}
			
			// Default case.
			_currentState = newState;
			// Any other backward target relies on UpdateDisplay alone; NewWealthEnterAmount also
			// reloads the asset image.
			UpdateDisplay();
			
			if(_currentState == TransferPageState.NewWealthEnterAmount)
			{
				GetAssetCompImage();
			}
		}

		/// <summary>
		/// The on-screen back button shares the hardware back logic; the bool result is not needed
		/// here.
		/// </summary>
		public void BackButtonTapped(object sender, EventArgs e)
		{
			OnBackButtonPressed();
		}

        
        /// <summary>
        /// Returns true on every path, which tells Xamarin.Forms the back press was handled, so
        /// each exit from the page is done explicitly below.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

			// Every back press sets PrinoMex.Current.IsListV2 to true before any navigation.
			if(!PrinoMex.Current.IsListV2)
			{
				PrinoMex.Current.IsListV2 = true;
			}

			// Above the floor the page steps back within itself or, for the remaining states,
			// leaves; at or below the floor it always leaves.
			if (_currentState > _minimumState)
			{
				if (_currentState == TransferPageState.Preview)
				{
					// With a fixed amount there is no amount step to return to, so Preview jumps
					// to account selection: the source when the destination is fixed outside bill
					// payment, otherwise the destination.
					if (FixedAmount)
					{
						if (FixedToAccount && !IsBillpaymentFlow)
						{
							BackToState(TransferPageState.SelectFromAccount);
						}
						else
						{
							BackToState(TransferPageState.SelectToAccount);
						}
					}
					else
					{
						// Editing an RSP mutual fund leaves the page from Preview instead of
						// returning to amount entry.
						if (isEditRSPMutualFund)
						{
							Navigation.PopAsync();
						}
						else
						{
							BackToState(TransferPageState.EnterAmount);
						}
					}
				}
				else if (_currentState == TransferPageState.EnterAmount)
				{
					var mutualFundInfoEntity = ToAccount as MutualFundInfoEntity;
					// && binds tighter than ||, so IsDentureFlow alone pops the page whatever
					// ToAccount is, as does a mutual fund destination whose tranType is SwitchFund
					// or BuyFund.
					if (mutualFundInfoEntity != null &&
					    (mutualFundInfoEntity.tranType == TransactionType.SwitchFund ||
					     mutualFundInfoEntity.tranType == TransactionType.BuyFund) || IsDentureFlow)
					{
						Navigation.PopAsync();
					}
					else if (FixedToAccount && !IsBillpaymentFlow)
					{
						BackToState(TransferPageState.SelectFromAccount);
					}
					else
					{
						BackToState(TransferPageState.SelectToAccount);
					}
				}
				else if (_currentState == TransferPageState.SelectToAccount)
				{
					BackToState(TransferPageState.SelectFromAccount);
				}
				else if (PrinoMex.Current.IsNewOverviewGridPage)
				{
					// States above the floor other than the three handled above leave the page,
					// going to the overview grid when IsNewOverviewGridPage is set.
					NavigationUtils.GoToOverviewPage();
				}
				else
				{
					Navigation.PopAsync();
				}
			}
			else
			{
				// At the floor, pages opened with an FSSTransferPageCallback close through
				// FSSHelper; otherwise the same overview-or-pop choice applies.
				if (_callback is FSSTransferPageCallback)
				{
					FSSHelper.PopFSSPage(this);
				}
				else if (PrinoMex.Current.IsNewOverviewGridPage)
				{
					NavigationUtils.GoToOverviewPage();
				}
				else
				{
					Navigation.PopAsync();
				}
				
			}
			return true;
        }

		/// <summary>
		/// Edits the amount as a plain string, one key at a time; QRX cross-border edits
		/// LocalAmount capped by MaximumQRXFractionDigits, all other flows edit Amount capped by
		/// MaximumFractionDigits.
		/// </summary>
		public void NumPad_Clicked(object sender, EventArgs e)
		{
			string current = "";
			int scale;

			if (IsQRXCrossBorder)
			{
				current = LocalAmount;
				scale = MaximumQRXFractionDigits;
			}
			else
			{
				current = Amount;
				scale = MaximumFractionDigits;
			}

			// sender is NumPad here.
			if (e is NumPadEventArgs)
			{
				string newValue = ((NumPadEventArgs) e).KeyValue;

				// A decimal point is added at most once; on an empty amount it becomes "0." so the
				// text never starts with a bare point.
				if (newValue == ".")
				{
					if (current == "")
					{
						current = "0.";
					}
					else if (!current.Contains("."))
					{
						current += ".";
					}
				}
				else if (newValue == "<")
				{
					// Backspace on an empty amount does nothing.
					if (current.Length > 0)
					{
						current = current.Substring(0, current.Length - 1);
					}
				}
				else
				{
					// A lone "0" is replaced by the next digit, so "0" then 5 gives "5", while "0"
					// then 0 stays "0".
					if (current == "0")
					{
						current = "";
					}
					int separatorPos = current.IndexOf('.');
					if (separatorPos >= 0)
					{
						// Digits after the point are capped at scale: with scale 2, "12.3" has its
						// point at 2 and 4-2-1=1 fraction digit, so a 4 gives "12.34"; a further
						// digit finds 2 and is ignored.
						if ((current.Length - separatorPos - 1) < scale)
						{
							current = current + newValue;
						}
					}
					else
					{
						// Without a point, the integer part is capped at MaximumIntegerDigits, and
						// extra digits are dropped without notice.
						if (current.Length < MaximumIntegerDigits)
						{
							current = current + newValue;
						}
					}
				}

				if (IsQRXCrossBorder)
				{
					LocalAmount = current;
				}
				else
				{
					Amount = current;
				}

				UpdateNextButton();
			}
		}
		
		public void AmountSelectionView_Clicked(object sender, AmountSelectEventArgs e)
		{
			string amount = e.Amount;
			try
			{
				// The preset is reformatted with the N format at MaximumFractionDigits; with 2
				// digits and a culture using comma grouping, "1500" becomes "1,500.00". Parsing
				// and formatting both follow the current culture.
				Amount = string.Format($"{{0:N{MaximumFractionDigits.ToString()}}}", Convert.ToDecimal(amount));
				OnPropertyChanged("Amount");
			}
			catch (Exception)
			{
			}
			// Runs whether or not the conversion succeeded; a failed conversion is swallowed and
			// leaves Amount unchanged.
			UpdateNextButton();
		}

        
	}
}
