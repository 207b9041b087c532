/*
 * Shows the failure screen that ends an NDID application flow and routes the user onward from it.
 * The constructor keeps the failed BaseEntity and lays out the page. One error code gets a second,
 * Cancel button. OnAppearing and Done_Clicked both branch on the same shared PrinoMex.Current flow
 * fields to pick analytics names. Done_Clicked then clears the NDID state and chooses the next
 * page from the error code and the customer profile.
 */
using System;
using BrasaRex.DTO;
using System.Reflection;
using BrasaRex.Base;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Content;
using BrasaRex.Views.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
	public partial class NDIDUnsuccessPage : ContentPage
	{
		/// <summary>
		/// Kept for its ErrorCode, which the constructor and Done_Clicked both read to choose the
		/// layout and the navigation.
		/// </summary>
		BaseEntity _result;
		public string ResultTitle { get; set; }
		public string ResultMessage { get; set; }
		
		public NDIDUnsuccessPage (BaseEntity result)
		{
			_result = result;
			ResultTitle = NDIDResources.unsuccess_title;
			// A null result throws here, so callers must always pass an entity.
			ResultMessage = result.ErrorMessage;
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

			// For this code the single Done button becomes a secondary-styled "start over" button.
			// A second star-width column is added, so Cancel sits at column 1, row 0 beside it.
			if (_result.ErrorCode == "M0377")
			{
				FlowCompleted.ImageFlow = ImageSource.FromResource("BrasaRex.Images.NDID.ndid_application.png", (Assembly)null);
				DoneButton.Text = NDIDResources.existingapplication_button_start_over;
				DoneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Secondary");
				ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var CancelButton = new Button
				{
					Text = RegisterResources.CANCEL
				};
				CancelButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
				CancelButton.Clicked += CancelButton_Clicked;
				ButtonGrid.Children.Add(CancelButton, 1, 0);
			}
		}
		protected override void OnAppearing()
		{
			base.OnAppearing();

			// The page-view pair is chosen from NDIDAltTrustSource, CurrentFlowName (1 or 2) and,
			// in the alternate branch, CurrentFlowNameALTTS (3, 4 or 5). Any other value posts
			// nothing.
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidFail", "ApplyNewAccountWithNdid");
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					PrinoMex.Current.PostPageView("ApplyNewUserFail", "ApplyNewUser");
				}
			}
			else
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostPageView("ApplyNewAccountWithIConfirmFail", "ApplyNewAccountWithIConfirm");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostPageView("ApplyNewAccountWith711Fail", "ApplyNewAccountWith711");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingDipChipFail", "ApplyNewAccountWithExistingDipChip");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostPageView("ApplyNewUserWithIConfirmFail", "ApplyNewUserWithIConfirm");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostPageView("ApplyNewUserWith711Fail", "ApplyNewUserWith711");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostPageView("ApplyNewUserWithExistingDipChipFail", "ApplyNewUserWithExistingDipChip");
					}
				}
			}
		}

		/// <summary>
		/// The handler is async void, so an exception thrown after an await is not returned to the
		/// caller.
		/// </summary>
		async void Done_Clicked(object sender, EventArgs eventArgs)
		{
			// This mirrors the OnAppearing branching and posts the same names as an event, with
			// ResultMessage attached.
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					PrinoMex.Current.PostEvent("ApplyNewAccountWithNdid", "ApplyNewAccountWithNdidFail", ResultMessage);
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					PrinoMex.Current.PostEvent("ApplyNewUser", "ApplyNewUserFail", ResultMessage);
				}
			}
			else
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostEvent("ApplyNewAccountWithIConfirm", "ApplyNewAccountWithIConfirmFail", ResultMessage);
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostEvent("ApplyNewAccountWith711", "ApplyNewAccountWith711Fail", ResultMessage);
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostEvent("ApplyNewAccountWithExistingDipChip", "ApplyNewAccountWithExistingDipChipFail", ResultMessage);
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostEvent("ApplyNewUserWithIConfirm", "ApplyNewUserWithIConfirmFail", ResultMessage);
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostEvent("ApplyNewUserWith711", "ApplyNewUserWith711Fail", ResultMessage);
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostEvent("ApplyNewUserWithExistingDipChip", "ApplyNewUserWithExistingDipChipFail", ResultMessage);
					}
				}
			}

			// Stays true until one branch below has navigated, so that only one navigation runs.
			var process = true;
			// Shared NDID data and any deferred deep link are cleared, and the language is reset,
			// before any navigation, whichever branch follows.
			PrinoMex.Current.ClearNDIDData();
			if (PrinoMex.Current.IsDeferredDeepLink)
			{
				DeferredDeeplink.ClearDeepLinkData();
			}
			NDIDUtils.ResetLanguage(this);

			if (_result.ErrorCode == "M0363" || _result.ErrorCode == "M0612")
			{
				//Version late for NDID
				process = false;
				NavigationUtils.GoToSyrorelAppStore();
				NavigationUtils.GoToOverviewPageOrLoginPage();
			}

			// For these codes the user returns to the overview or login page without opening the
			// app store.
			if (_result.ErrorCode == "M0387" || _result.ErrorCode == "NDID_TIMEOUT_EXCEED")
			{
				process = false;
				NavigationUtils.GoToOverviewPageOrLoginPage();
			}

			// With no customer profile the user goes back to the product detail page. Passing 1 to
			// PushAndRemoveNavigationStack is the only difference from the main-page route, which
			// passes 0.
			if (process && PrinoMex.Current.CustomerProfile == null)
			{
				NDIDUtils.SetLanguage();
				process = false;
				var productID = PrinoMex.Current.NDIDProductID;
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					PrinoMex.Current.FlagFlowNew = false;
				}
				await NavigationUtils.PushAndRemoveNavigationStack(this, new ContentDetailPage(productID), 1);
			}

			if (process)
			{
				// A non-blank CustomerID sends the user to a freshly created main page. Otherwise
				// the user goes to the same product-detail route as a missing profile.
				if (!string.IsNullOrEmpty(PrinoMex.Current.CustomerProfile.CustomerID) && !string.IsNullOrWhiteSpace(PrinoMex.Current.CustomerProfile.CustomerID))
				{
					await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
				}
				else
				{
					NDIDUtils.SetLanguage();
					var productID = PrinoMex.Current.NDIDProductID;
					if (PrinoMex.Current.CurrentFlowName == 1)
					{
						PrinoMex.Current.FlagFlowNew = false;
					}
					await NavigationUtils.PushAndRemoveNavigationStack(this, new ContentDetailPage(productID), 1);
				}
			}
		}

		/// <summary>
		/// Reached only in the layout that adds the Cancel button. It posts no analytics event and
		/// does not clear NDID data, unlike Done.
		/// </summary>
		void CancelButton_Clicked(object sender, EventArgs e)
		{
			NDIDUtils.ResetLanguage(this);
			NavigationUtils.GoToOverviewPageOrLoginPage();
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the hardware back press, so the page can be left only
			// through its buttons.
			return true;
		}
	}
}
