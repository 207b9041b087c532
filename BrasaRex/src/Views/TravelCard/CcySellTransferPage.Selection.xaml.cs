/*
 * Drives the step-by-step flow of a foreign-currency sell transfer page: choose sell-all or manual
 * entry, enter an amount, pick a destination account, then preview and confirm. Each step first
 * asks _callback whether to proceed and returns early if it answers false, then sets
 * _currentState, updates the displayed values and slides the outgoing view left while the incoming
 * one slides in from the right edge. When IAnimationService reports animations disabled, the same
 * end positions and opacities are assigned directly instead. Tapping an account image steps back
 * through BackToState unless that account is fixed.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using BrasaRex.Helpers;
using BrasaRex.Views.TravelCard;
using BrasaRex.SAL;
using BrasaRex.Services;
namespace BrasaRex.Views.TravelCard
{
	/// <summary>
	/// Trang điều chuyển tiền ngoại tệ
	/// </summary>
	public partial class CcySellTransferPage : ContentPage
	{
		#region [Methods]

		/// <summary>
		/// Được gọi khi chọn bán hết hoặc đồng ý nhập tay số tiền với cách nhập trên
		/// </summary>
		/// <param name="isSellAll">Có bán hết hay không</param>
		/// <param name="amountTxt">Số tiền định dạng hiển thị</param>
		/// <param name="ccyAmountTxt">Số tiền ngoại tệ dạng text</param>
		/// <param name="amount">Số tiền</param>
		/// <param name="ccyAmount">Số tiền ngoại tệ</param>
		public async Task OnChoiceViewSelected(bool isSellAll, string amountTxt, string ccyAmountTxt, decimal amount, decimal ccyAmount)
		{
			// The callback gates the whole step; a false result leaves state and views unchanged.
			if (!(await _callback?.OnChoiceViewSelected(this))) return;
			// IsSellAll is stored before the amount check below, so it stays set even if that
			// check declines.
			IsSellAll = isSellAll;
			if (isSellAll)
			{
				// Sell-all skips the amount entry view, so the amount is submitted to the callback
				// here instead of in OnAmountViewSelected.
				if (!(await _callback?.OnAmountSubmitted(this, amount, ccyAmount))) return;
				_currentState = TransferPageState.SelectToAccount;
				Amount = amountTxt;
				CcyAmount = ccyAmountTxt;
				// SavedAmount keeps the text as passed in, before the reformat below changes
				// Amount.
				SavedAmount = Amount;
				AmountValue = amount;
                CcyAmountValue = ccyAmount;
                try
                {
                    // Re-renders the amount with MaximumFractionDigits decimals using the current
                    // culture. For example, "1234.5" with 2 digits becomes "1,234.50" under an
                    // en-US culture. If the text cannot be parsed, the exception is swallowed and
                    // Amount keeps the passed text.
                    Amount = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                    OnPropertyChanged("Amount");
                }
                catch(Exception ex) { }
				PrepareToAccountSelectionView();
				// Start positions: ChoiceView in place and ToAccountSelectionView parked one
				// screen width to the right.
				if (ChoiceView != null) ChoiceView.TranslationX = 0;
				if (ToAccountSelectionView != null) ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
				// The four to-account header elements start 50 units to the left and fully
				// transparent so they can slide and fade in.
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
				// Every animation here is awaited, so they run one after another. With both views
				// present that is eleven 250 ms steps, about 2.75 s in total.
				if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
				{
					if (ChoiceView != null) 
						await ChoiceView.TranslateTo(-100, 0, 250);
					if (ToAccountSelectionView != null) 
						await ToAccountSelectionView.TranslateTo(0, 0, 250);
					await ArrowImage.TranslateTo(0, 0, 250);
					await ToAccountImage.TranslateTo(0, 0, 250);
					await ToAccountLabel.TranslateTo(0, 0, 250);
					await ToAccountSmallLabel.TranslateTo(0, 0, 250);
					await ArrowImage.FadeTo(1, 250);
					await ToAccountImage.FadeTo(1, 250);
					await ToAccountLabel.FadeTo(1, 250);
					await ToAccountSmallLabel.FadeTo(1, 250);
					// The pointer moves to a quarter of the screen width, for example 90 on a
					// 360-wide screen.
					await Pointer.TranslateTo(DeviceInfo.Current.ScreenWidth / 4, 0, 250);
				}
				else
				{
					// Without animation, jump straight to the end values the animated branch
					// reaches.
					if (ChoiceView != null)
					{
						ChoiceView.TranslationX = -100;
						ChoiceView.TranslationY = 0;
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
					Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
					Pointer.TranslationY = 0;
				}
			}
			else
			{
				// Manual entry only moves to EnterAmount; the amount reaches the callback later,
				// through OnAmountViewSelected.
				_currentState = TransferPageState.EnterAmount;
				PrepareEnterAmountView();
				if (ChoiceView != null) ChoiceView.TranslationX = 0;
				if (EnterAmountView != null) EnterAmountView.TranslationX = DeviceInfo.Current.ScreenWidth;
				if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
				{
					// ChoiceView moves just 100 units left, not a full screen width, while the new
					// view covers it.
					if (ChoiceView != null)
						await ChoiceView.TranslateTo(-100, 0, 250);
					if (EnterAmountView != null)
						await EnterAmountView.TranslateTo(0, 0, 250);
				}
				else
				{
					if (ChoiceView != null)
					{
						ChoiceView.TranslationX = -100;
						ChoiceView.TranslationY = 0;
					}
					if (EnterAmountView != null)
					{
						EnterAmountView.TranslationX = 0;
						EnterAmountView.TranslationY = 0;
					}
				}
			}
			// Runs for both branches, after their transitions have finished.
			UpdateBackNavigationBar();
			UpdateFromAccountDisplay();
			return;
		}

		/// <summary>
		/// Được gọi khi chọn được tài khoản đích
		/// </summary>
		/// <param name="account">Tài khoản mà bạn đã chọn</param>
		public async Task OnToAccountSelected(object account)
		{
			// ToAccount is assigned before the callback check, so it stays set even if the
			// callback declines.
			ToAccount = account;
			if (!(await _callback?.OnToAccountSelected(this, account))) return;
			_currentState = TransferPageState.Preview;
			UpdateToAccountDisplay();
			UpdateBackNavigationBar();
			// The step pointer is not shown in the preview state.
			Pointer.IsVisible = false;
			PreviewPanel.TranslationX = 0;
			PreviewPanel.IsVisible = true;
			if (ChoiceView != null) ChoiceView.IsVisible = false;
			// These animations are not awaited, so they run together and the method returns before
			// they finish. The page content shifts up by 55.
			if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
			{
				BackgroundView.TranslateTo(0, -55, 250);
				AccountSelectionPanel.TranslateTo(0, -55, 250);
				PageTitleLabel.FadeTo(0, 250);
				AmountPanel.TranslationY = 0;
				// Centres AmountPanel vertically inside AmountPreviewPanel, raised by 10. For
				// example, heights 120 and 60 give (120 - 60) / 2 - 10 = 20.
				AmountPanel.TranslateTo(0, (AmountPreviewPanel.Height - AmountPanel.Height) / 2 - 10, 250);
				// Fades opacity from 1 to 0 over 250 ms at a 16 ms rate, and hides the view once
				// the fade ends.
				if (ToAccountSelectionView != null)
					ToAccountSelectionView.Animate("fade", x => ToAccountSelectionView.Opacity = x, 1, 0, 16, 250, null, (arg1, arg2) => ToAccountSelectionView.IsVisible = false);
			}
			else
			{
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
			return;
		}

		/// <summary>
		/// Được gọi khi chọn được số tiền muốn đổi
		/// </summary>
		/// <param name="amountTxt">Chuỗi số tiền</param>
		/// <param name="ccyAmountTxt">Số tiền ngoại tệ dạng text</param>
		/// <param name="amount">Số tiền</param>
		/// <param name="ccyAmount">Số tiền ngoại tệ</param>
		public async Task OnAmountViewSelected(string amountTxt, string ccyAmountTxt, decimal amount, decimal ccyAmount)
		{
			// Same callback gate the sell-all path uses; a false result keeps the amount entry
			// view on screen.
			if (!(await _callback?.OnAmountSubmitted(this, amount, ccyAmount))) return;
			_currentState = TransferPageState.SelectToAccount;
			Amount = amountTxt;
			CcyAmount = ccyAmountTxt;
			// SavedAmount keeps the unformatted text, while Amount is reformatted below.
			SavedAmount = amountTxt;
            AmountValue = amount;
            CcyAmountValue = ccyAmount;
            try
            {
                Amount = string.Format("{0:N" + MaximumFractionDigits + "}", Convert.ToDecimal(Amount));
                OnPropertyChanged("Amount");
            }
            catch (Exception ex) { }
			PrepareToAccountSelectionView();
			if (EnterAmountView != null) EnterAmountView.TranslationX = 0;
			if (ToAccountSelectionView != null) ToAccountSelectionView.TranslationX = DeviceInfo.Current.ScreenWidth;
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
				// Unlike ChoiceView in the earlier step, EnterAmountView leaves by a full screen
				// width to the left.
				if (EnterAmountView != null) await EnterAmountView.TranslateTo(-DeviceInfo.Current.ScreenWidth, 0, 250);
				if (ToAccountSelectionView != null) await ToAccountSelectionView.TranslateTo(0, 0, 250);
				await ArrowImage.TranslateTo(0, 0, 250);
				await ToAccountImage.TranslateTo(0, 0, 250);
				await ToAccountLabel.TranslateTo(0, 0, 250);
				await ToAccountSmallLabel.TranslateTo(0, 0, 250);
				await ArrowImage.FadeTo(1, 250);
				await ToAccountImage.FadeTo(1, 250);
				await ToAccountLabel.FadeTo(1, 250);
				await ToAccountSmallLabel.FadeTo(1, 250);
				await Pointer.TranslateTo(DeviceInfo.Current.ScreenWidth / 4, 0, 250);
			}
			else
			{
				if (EnterAmountView != null)
				{
					EnterAmountView.TranslationX = -DeviceInfo.Current.ScreenWidth;
					EnterAmountView.TranslationY = 0;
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
				Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
				Pointer.TranslationY = 0;
			}
		}

		/// <summary>
		/// Only the Preview state reacts, handing Note to the callback for confirmation. The
		/// callback's result is not awaited.
		/// </summary>
		public async void NextButton_Clicked(object sender, EventArgs e)
		{
			if (_currentState == TransferPageState.Preview)
			{
				_callback?.OnPreviewConfirmed(this, Note);
			}
		}

		public void FromAccountImage_Tapped(object sender, EventArgs e)
		{
			// Going back to account selection is blocked when the source account is fixed.
			if (!FixedFromAccount) BackToState(TransferPageState.SelectFromAccount);
		}

		public void ToAccountImage_Tapped(object sender, EventArgs e)
		{
			// Same rule for the destination account, returning to the SelectToAccount step.
			if (!FixedToAccount) BackToState(TransferPageState.SelectToAccount);
        }
        #endregion [Methods]
    }
}
