/*
 * Lets the user pick one of two identity-verification channels, NDID or the channel recorded as
 * iconfirm, and moves on to the matching next page. On first appearance the page clears any
 * selection and, without blocking, asks the service which NDID identity providers exist, so that
 * the agent option can be offered. Tapping a frame sets one of the two ShowStack flags. Scrolling
 * near the bottom sets isEndScrolled, and CheckEnableButton joins both to enable Next. Next saves
 * the draft and then either goes to IdentitySelectPage or opens a confirm dialog whose accept
 * saves again and opens IConfirmPage; choices are shared through the IFinSaveDraftModel singleton.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.IConfirm;
using BrasaRex.Views.DigitalLending.IFin;
using System.Collections.Generic;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NDND
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IdentityChannelPage : ContentPage
	{
		bool isEndScrolled;
		bool isEnableButton;
		bool nextButtonClicked;
		/// <summary>
		/// Save point passed to IFinSaveDraft when Next is pressed; accepting the dialog overwrites
		/// it with 100.
		/// </summary>
		int lastSavePoint = 14;
		bool isLoaded;

		bool showStackDalviroIConfirm;
		bool showStackNDID;

		bool ndidByServicePoint;
		/// <summary>
		/// The in-app option starts selected, which matches the toggle's resting position of 0 at
		/// the left.
		/// </summary>
		bool ndidByApp = true;
		bool isNDIDV5Enable;

        public bool IsNDIDV5Enable
        {
			get { return isNDIDV5Enable; }
			set
			{
				isNDIDV5Enable = value;
				OnPropertyChanged(nameof(IsNDIDV5Enable));
			}
		}

		public bool NdidByServicePoint
		{
			get { return ndidByServicePoint; }
			set 
			{ 
				ndidByServicePoint = value;
				OnPropertyChanged(nameof(NdidByServicePoint));
			}
		}

		public bool NdidByApp
		{
			get { return ndidByApp; }
			set
			{
				ndidByApp = value;
				OnPropertyChanged(nameof(NdidByApp));
			}
		}

		public bool ShowStackNDID
		{
			get { return showStackNDID; }
			set 
			{ 
				showStackNDID = value;
				OnPropertyChanged(nameof(ShowStackNDID));
			}
		}

		public bool ShowStackDalviroIConfirm
		{
			get { return showStackDalviroIConfirm; }
			set 
			{
				showStackDalviroIConfirm = value;
				OnPropertyChanged(nameof(ShowStackDalviroIConfirm));
			}
		}

		public bool IsEnableButton
		{
			get { return isEnableButton; }
			set
			{
				isEnableButton = value;
				OnPropertyChanged(nameof(IsEnableButton));
			}
		}

		public IdentityChannelPage()
		{
			try
			{
				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);
				// Builds a bar with six steps where step 4 is current, so steps 1 to 4 show as
				// active.
				Add_StepBarControl(6, 4, Views.DigitalLending.Custom.StepBarControl.StyleType.ActiveChecked);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		void Add_StepBarControl(int totalStep, int iActive, Views.DigitalLending.Custom.StepBarControl.StyleType styleX)
		{
			List<Views.DigitalLending.Custom.StepBarControl.DataModel> ls = new List<Views.DigitalLending.Custom.StepBarControl.DataModel>();
			string strTitle = IFinResources.ifinconfirminformation_regis_confirm_button;
			// Each step gets the same title. With totalStep 6 and iActive 4, items 1 to 4 have
			// IsActive true and only item 4 has IsCurrentStep; "{0:#}" turns i into "1" through
			// "6".
			for (int i = 1; i <= totalStep; i++)
			{
				ls.Add(new Views.DigitalLending.Custom.StepBarControl.DataModel
				{
					IsActive = i <= iActive ? true : false,
					IsCurrentStep = i == iActive ? true : false,
					DisplayNumber = String.Format("{0:#}", i),
					DisplayTitle = strTitle
				});
			}
			StackStatusBar.Children.Add(new Views.DigitalLending.Custom.StepBarControl(ls, styleX));
            // The BoxView adds 10 units of space under the step bar.
            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });

		}

		/// <summary>
		/// Next is enabled only when the user has scrolled to the end and one channel is chosen.
		/// Before OnAppearing sets isLoaded, the method does nothing.
		/// </summary>
		void CheckEnableButton()
		{
			try
			{
				if (!isLoaded)
					return;
				isEnableButton = false;
				bool isProcess = true;

				if (isProcess)
				{
					isProcess = isEndScrolled && (ShowStackDalviroIConfirm || ShowStackNDID);
				}

				// IsEnableButton is set through the property, and so raises its change
				// notification, only when the result is true.
				if (isProcess)
				{
					IsEnableButton = isProcess;
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		void ShowDisplayAlert()
		{
			var content = IFinResources.esig_confirm_identification_iconfirm;
			var display = new DglDisplayAlert(string.Empty,
				content, IFinResources.ifin_canceltext, IFinResources.ifinconfirminformation_disclosure_accept, 200);
			DglDisplayAlert.Show(this, display);
			// The handlers are attached after Show, so the left button only closes the dialog and
			// the right one saves and navigates.
			display.BtnRightClicked += DglDisplayAlert_BtnRightClicked;
			display.BtnLeftClicked += DglDisplayAlert_BtnLeftClicked;
		}

		/// <summary>
		/// Asks for the NDID identity-provider list for the customer's ID number and the current
		/// draft. The result is stored in ListIDP, or null on an error. Returns true only when
		/// IdpsByAgent holds at least one entry; an exception also yields false.
		/// </summary>
		private async Task<bool> IsNDIDV5HaveAgent()
        {
			try
			{
				FullWaitingSign.ShowWaitingSign(this);
				var r = await PrinoMex.Current.Connection.NewESignatureListIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No, IFinModel.Instance.DraftId, "ndid");
				FullWaitingSign.RemoveWaitingSign(this);
				if (r.IsError())
				{
					IFinSaveDraftModel.Instance.ListIDP = null;
					return false;
				}
				IFinSaveDraftModel.Instance.ListIDP = r;

				if (r.IdpsByAgent != null && r.IdpsByAgent.Count >= 1)
				{
					return true;
				}
				else
				{
					return false;
				}

			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}
		#region Event

		protected override void OnAppearing()
		{
			base.Title = "KYCChannels";
			IFinHelper.TagPostPageView(this, null);
			// The reset below runs only on the first appearance, so a page that reappears after
			// navigating back keeps its selection.
			if (!isLoaded)
			{
				isLoaded = true;

				ShowStackNDID = false;
				ShowStackDalviroIConfirm = false;

				FrameDalviroIConfirm.BorderColor = Color.White;
				FrameDalviroIConfirm.HasShadow = true;

				FrameNDID.BorderColor = Color.White;
				FrameNDID.HasShadow = true;

				// The agent lookup is queued on the main thread without blocking, so the page shows at once;
				// IsNDIDV5Enable stays false until it completes, and any error yields false.
				Device.BeginInvokeOnMainThread(async () =>
				{
					IsNDIDV5Enable = await IsNDIDV5HaveAgent();
				});
			}
			CheckEnableButton();
		}

		/// <summary>
		/// Returning true consumes the hardware back button; the page can be left backwards only
		/// through BackButton_Clicked.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			return true;
		}

		private async void NextButton_OnClicked(object sender, EventArgs e)
		{
			try
			{
				// Guards against double taps while a save is in progress; the flag is cleared in
				// finally.
				if (nextButtonClicked)
					return;

				nextButtonClicked = true;
				FullWaitingSign.ShowWaitingSign(this);
				// The save and branching run off the UI thread; navigation and the dialog are marshalled
				// back with BeginInvokeOnMainThread. Task.Run is awaited, so the finally block below
				// resets nextButtonClicked and removes the waiting sign only after the save finishes.
				await Task.Run(async () =>
				{
					bool isProcess = true;

					if (isProcess)
					{
						isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);

					}

					// Only a single selection moves forward; with neither frame tapped, the draft
					// is saved but nothing follows.
					if (isProcess && ShowStackNDID && !ShowStackDalviroIConfirm)
					{
						// The tap handlers always set the two NDID flags to opposite values, so
						// exactly one of the two inner branches applies when agent lookup
						// succeeded.
						if (IsNDIDV5Enable) 
						{
							if (!NdidByApp && NdidByServicePoint)
							{
								IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent = true;
							}
							if (NdidByApp && !NdidByServicePoint)
							{
								IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent = false;
							}
						}
                        else
                        {
							// Null records that the agent option was not offered, as opposed to
							// false, meaning in-app was chosen.
							IFinSaveDraftModel.Instance.IsSelectNDIDV5byAgent = null;
						}
						IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.ndid;
						Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushPageWithoutTabBar(this, new IdentitySelectPage()));
					}

					if(isProcess && !ShowStackNDID && ShowStackDalviroIConfirm)
                    {
						Device.BeginInvokeOnMainThread(ShowDisplayAlert);
					}
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
			finally
			{
				nextButtonClicked = false;
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		private async void BackButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);
				bool isProcess = true;
				// If the page below this one is AcceptTermPage, it is popped back to. Otherwise,
				// or when this page is the only one on the stack, a new AcceptTermPage replaces
				// the stack.
				if (isProcess && Navigation.NavigationStack.Count > 1)
				{
					if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is AcceptTermPage)
					{
						isProcess = false;
						await NavigationUtils.PopPage(this);
					}
					else
					{
						isProcess = false;
						await NavigationUtils.PushAndRemoveNavigationStack(this, new AcceptTermPage("47", true, true, true));
					}
				}

				if (isProcess)
				{
					isProcess = false;
					await NavigationUtils.PushAndRemoveNavigationStack(this, new AcceptTermPage("47", true, true, true));
				}
				FullWaitingSign.RemoveWaitingSign(this);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		private void FrameNDID_Tapped(object sender, System.EventArgs e)
		{
			try
			{
				// The selection swap runs on the main thread because it changes bound properties
				// and frame visuals together.
				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						ShowStackNDID = true;
						ShowStackDalviroIConfirm = false;

						FrameDalviroIConfirm.BorderColor = Color.White;
						FrameDalviroIConfirm.HasShadow = true;

						// The chosen frame gets the app's YellowColor border and loses its shadow,
						// and the other frame goes back to a white border with a shadow.
						FrameNDID.BorderColor = (Color)Application.Current.Resources["YellowColor"];
						FrameNDID.HasShadow = false;
                    }
					catch (Exception ex)
					{
						Helper.DebugError(this, ex);
					}
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void FrameDalviroIConfirm_Tapped(object sender, System.EventArgs e)
		{
			try
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					try
					{
						ShowStackNDID = false;
						ShowStackDalviroIConfirm = true;

						FrameDalviroIConfirm.BorderColor = (Color)Application.Current.Resources["YellowColor"];
						FrameDalviroIConfirm.HasShadow = false;

						FrameNDID.BorderColor = Color.White;
						FrameNDID.HasShadow = true;
					}
					catch (Exception ex)
					{
						Helper.DebugError(this, ex);
					}
				});
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void OnScrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				var scroll = sender as ScrollView;
				// Gives the distance left to the bottom. For example, with ContentSize.Height
				// 1000, Height 600 and ScrollY 390 it is 10, which is under 21, so the end counts
				// as reached. isEndScrolled is never reset to false.
				var scrollPositionCurrent = scroll.ContentSize.Height - scroll.Height - e.ScrollY;
				if (scrollPositionCurrent < 21)
				{
					isEndScrolled = true;

				}
				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Cancel only closes the dialog and keeps the current selection.
		/// </summary>
		private void DglDisplayAlert_BtnLeftClicked(object sender, EventArgs e)
		{
			try
			{
				DglDisplayAlert.Close(this);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private async void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
		{
			try
			{
				FullWaitingSign.ShowWaitingSign(this);
				IFinSaveDraftModel.Instance.IdentificationCH = IdentificationChannel.iconfirm;
				bool isProcess = true;
				if (isProcess)
				{
					// Also assigns 100 to lastSavePoint, so any later save from this page uses 100
					// as well.
					isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint = 100, IFinSaveDraftModel.Instance);
				}
				// Navigation to IConfirmPage happens only if the save reported success; the dialog
				// is closed in either case.
				if (isProcess)
				{
					Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushPageWithoutTabBar(this, new IConfirmPage()));
				}

			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
			finally
			{
				DglDisplayAlert.Close(this);
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}
		#endregion

        /// <summary>
        /// Selects verification through the app and slides the highlight back to the left half over
        /// 150 ms.
        /// </summary>
        private void BtnLeft_Tapped(object sender, EventArgs e)
        {
			NdidByApp = true;
			NdidByServicePoint = false;
			FrameButton.TranslateTo(0, 0, 150);
		}

        private void BtnRight_Tapped(object sender, EventArgs e)
        {
			NdidByApp = false;
			NdidByServicePoint = true;
			// Slides the highlight to the right half: for example, with FrameYellow 300 wide it
			// moves to x = 150.
			FrameButton.TranslateTo(FrameYellow.Width/2, 0, 150);
		}

        /// <summary>
        /// Opens ReviewTermPage on an external web page with an empty title, keeping the waiting
        /// sign up while the push runs.
        /// </summary>
        private async void FindNdidServicePointTapped(object sender, EventArgs e)
        {
            try
            {
				FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PushPageWithoutTabBar(this, new Views.DigitalLending.ESignatureNewCustomer.TermAndCondition.ReviewTermPage { TitlePage = "", Uri = "https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html" }); FullWaitingSign.RemoveWaitingSign(this);
			}
			catch (Exception ex)
            {
                Helper.DebugError(this, ex);
			}
            finally
            {
				FullWaitingSign.RemoveWaitingSign(this);
			}
			
		}

        /// <summary>
        /// Performs the same navigation as FindNdidServicePointTapped, but without exception
        /// handling, so the waiting sign is removed only when the push completes.
        /// </summary>
        private async void FindServicePointTapped(object sender, EventArgs e)
        {
			FullWaitingSign.ShowWaitingSign(this);
			await NavigationUtils.PushPageWithoutTabBar(this, new Views.DigitalLending.ESignatureNewCustomer.TermAndCondition.ReviewTermPage { TitlePage = "", Uri = "https://www.bank.example/bank/th/PersonalBanking/DepositProducts/digital-services/i-confirm-service.html" });
			FullWaitingSign.RemoveWaitingSign(this);
		}
	}
}
