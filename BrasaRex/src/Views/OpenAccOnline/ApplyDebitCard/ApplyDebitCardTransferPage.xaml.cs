/*
 * Lets the user pick a source account while applying for a debit card, handing display and
 * selection handling to a callback passed in by the caller. The constructor removes the curtain
 * overlay and queues UpdateDisplay on the main thread. UpdateDisplay builds the account selection
 * view from the callback once and lays it over the page. When an account is picked, the nested
 * callback class adjusts its number and sends it through OnFromAccountSelected to the page's
 * callback. When the page reappears the selection view is refreshed, and a "getcash-completed"
 * message removes the page from the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
	public partial class ApplyDebitCardTransferPage : ContentPage
	{
		private ApplyDebitCardTransferPageCallback _callback;
		private View FromAccountSelectionView;
        public EventHandler AmountHeaderLabelTapped;
		/// <summary>
		/// Set once CurtainView has been taken out of PageLayout, so it is not removed a second
		/// time.
		/// </summary>
		private bool _curtainRemoved = false;

		public string BackButtonLabel { get; set; }

		public string PageTitle { get; set; }

		public object FromAccount { get; set; }

		public bool FixedFromAccount { get; set; }

		public bool ForceAllowChangeFromAccount { get; set; }

		public ApplyDebitCardTransferPage(
			string pageTitle,
			string backButtonLabel,
			object fromAccount,
			ApplyDebitCardTransferPageCallback callback
		)
		{	
			PageTitle = pageTitle;
			BackButtonLabel = backButtonLabel;
			FromAccount = fromAccount;

			_callback = callback;

			NavigationPage.SetHasNavigationBar(this, false);
			
			InitializeComponent();

			PageLayout.Children.Remove(CurtainView);
			_curtainRemoved = true;

			{
				TapGestureRecognizer gesture = new TapGestureRecognizer();
				FromAccountImage.GestureRecognizers.Add(gesture);
				FromAccountLabel.GestureRecognizers.Add(gesture);
				FromAccountSmallLabel.GestureRecognizers.Add(gesture);
			}

			// Queued rather than called directly, so the selection view is built after the
			// constructor has finished.
			Device.BeginInvokeOnMainThread(UpdateDisplay);

			FixedFromAccount = false;

			// Any sender publishing "getcash-completed" makes the page remove itself from the
			// navigation stack, on the main thread.
			MessagingCenter.Subscribe<Object>(this, "getcash-completed", (obj) => {
				Device.BeginInvokeOnMainThread(()=>{
					this.Navigation.RemovePage(this);
				});
			});
			BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
           
			if (!PrinoMex.Current.IsReplaceDCardFlow)
			{
				this.Track();
			}
            // The selection view is null until UpdateDisplay first runs, so only a later
            // appearance of the page triggers a reload.
            if (FromAccountSelectionView != null)
            {
                await ReloadData();
            }
        }
        /// <summary>
        /// JHWFlow 4 posts the existing-customer page view and returns, 3 posts the new-customer
        /// one, and any other value posts nothing.
        /// </summary>
        private void Track() {
            if (PrinoMex.Current.JHWFlow == 4)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitSelectAcctPay", "JHApplyDebit_ExistCust");
                return;
            }
            if (PrinoMex.Current.JHWFlow == 3)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitSelectAcctPay", "JHApplyDebit_NewCust");
            }
        }
		private void UpdateFromAccountDisplay()
		{
			_callback?.UpdateFromAccountDisplay(FromAccountImage, FromAccountLabel, FromAccountSmallLabel, AvailableLabel, FromAccount);
		}

		private void UpdateBackNavigationBar()
		{
			BackNavigationBar.Text = StringResources.button_back;
		}

		public void BackButtonTapped(object sender, EventArgs e)
		{
			OnBackButtonPressed();
		}

		/// <summary>
		/// Returning true consumes the hardware back press, so only the navigation chosen here
		/// happens.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			if (PrinoMex.Current.IsNewOverviewGridPage)
			{
				NavigationUtils.GoToOverviewPage();
			}
			else
			{
				this.Navigation.PopAsync();
			}
			return true;
		}

		private void PrepareFromAccountSelectionView()
		{
			// Built only on the first call; later calls keep the existing view.
			if (FromAccountSelectionView == null)
			{
				FromAccountSelectionView = _callback?.CreateFromAccountSelectionView(new FromAccountSelectionViewCallback(this), FromAccount);
				FromAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);

				if (!_curtainRemoved) {
					PageLayout.Children.Remove(CurtainView);
					_curtainRemoved = true;
				}
				// Proportional width and height of 1 make the view fill the whole absolute layout.
				PageLayout.Children.Add(
					FromAccountSelectionView, 
					new Rectangle(0, 0, 1, 1),
					AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional
				);

				if (FromAccountSelectionView is IAccountSelectionView)
				{
					((IAccountSelectionView)FromAccountSelectionView).OnAccountSelectionLoading();
				}
			}
		}
		
		private async void UpdateDisplay()
		{
			UpdateBackNavigationBar();
			UpdateFromAccountDisplay();

			// Puts the background, panel and title back in their resting position and opacity.
			BackgroundView.TranslationY = 0;
			AccountSelectionPanel.TranslationY = 0;
			PageTitleLabel.Opacity = 1;
			
			PrepareFromAccountSelectionView();

			if (FromAccountSelectionView != null)
			{
				FromAccountSelectionView.IsVisible = true;
				FromAccountSelectionView.TranslationX = 0;
			}
		}

		public async Task OnFromAccountSelected(object account)
		{
			FromAccount = account;

			// FromAccount is updated first, then the callback is awaited with this page and the
			// chosen account.
			await _callback?.OnFromAccountSelected(this, account);
		}

		private class FromAccountSelectionViewCallback : IAccountSelectionViewCallback
		{
			ApplyDebitCardTransferPage transferPage;
			public FromAccountSelectionViewCallback(ApplyDebitCardTransferPage transferPage) : base()
			{
				this.transferPage = transferPage;
			}

			public bool IsAccountSelectable(object account)
			{
				return true;
			}

			public void OnAccountSelected(object account)
			{
				// For an AccountEntity with a non-empty Ref_CR038, that value replaces AccNo and
				// is then cleared, so selecting the same object again keeps the replaced number.
				// Other objects pass through unchanged.
				AccountEntity acc = account as AccountEntity;
				if (acc != null && !ExtentionStaticClass.IsNullOrEmpty(acc.Ref_CR038))
				{
					acc.AccNo = acc.Ref_CR038;
					acc.Ref_CR038 = null;
				}
				Device.BeginInvokeOnMainThread(async () =>
				{
					await transferPage.OnFromAccountSelected(account);
				});
			}

			public Page GetPage()
			{
				return transferPage;
			}
		}


		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		public async Task ReloadData()
		{
			// Only the concrete FromAccountSelectionView type is refreshed. Its token is never
			// cancelled here.
			BrasaRex.Views.Transfer.FromAccountSelectionView view = FromAccountSelectionView as BrasaRex.Views.Transfer.FromAccountSelectionView;
			if (view != null)
			{
				CancellationTokenSource cancellation = new CancellationTokenSource();
				await view.Refresh(cancellation.Token);
			}	
		}
	}
}
