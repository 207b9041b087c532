/*
 * Handles the primary and secondary buttons on the suitability result page. Each button submits
 * the page's saved suitability result through the shared connection, then opens a failure page,
 * success page, sensitive-case page, assessment page or error dialog. The isOldRiskResult field
 * decides whether an existing score or a new score is sent. Both handlers run their work through
 * DebentureHelper.SafeMutipleClickAction and surround it with the full-screen waiting sign.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Helpers;
using BrasaRex.SAL;
using BrasaRex.DTO;
using DebentureCustInfoEntity = FENLAREX.SYROREL.DTO.DebentureCustInfo.DebentureCustInfoEntity;
using BrasaRex.Interfaces;

namespace BrasaRex.Views.Debenture
{
	public partial class DebentureRegistrationSuitResultPage : ContentPage
	{
		/// <summary>
		/// Does something only for an existing risk result. It sends the saved result with the flag
		/// false, unlike the primary button's true. On error, a failure result page replaces the
		/// current page. Otherwise it pushes the assessment page with the saved customer info. When
		/// isOldRiskResult is false, only the waiting sign is shown and removed.
		/// </summary>
		private async void btnSecondary_Clicked(object sender, EventArgs e)
		{
			try
			{
				DebentureHelper.SafeMutipleClickAction(async () =>
				{
					Views.Custom.FullWaitingSign.ShowWaitingSign(this);

					if (isOldRiskResult)
					{
						ResultEntity result = await PrinoMex.Current.Connection.SuitExistingScore(saveSuitResult, false);
						if (result.IsError())
						{
							string textHeader = BrasaRex.Resources.DebentureResources.title_unsuccessful_registration;

							string textDetail = BrasaRex.Resources.DebentureResources.detail_unsuccessful_registration;

							ImageSource imageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

							await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureRegisterResultPage(textHeader, textDetail, imageSource, false), 1);
						}
						else
						{
							await Navigation.PushAsync(new DebentureRegistrationSuitAssessmentPage(saveCustInfoResult));
						}
					}

					// Runs after any awaited navigation has finished, so the sign stays up across
					// both the server call and the page change.
					Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
				});
			}
			catch (Exception)
			{
			}
		}

		private async void btnPrimary_Clicked(object sender, EventArgs e)
		{
			try
			{
				DebentureHelper.SafeMutipleClickAction(async () =>
				{
					Views.Custom.FullWaitingSign.ShowWaitingSign(this);

					if (isOldRiskResult)
					{
						// The flag is true here, while the secondary button sends false for the
						// same saved result.
						ResultEntity result = await PrinoMex.Current.Connection.SuitExistingScore(saveSuitResult, true);

						// For sensitive results, any error goes to the error dialog, and the M0581
						// check below does not apply.
						if (saveSuitResult.IsSentitive)
						{
							if (result.IsError())
							{
								await Services.ErrorUtils.ShowErrorDialog(this, result);
							}
							else
							{
								await Services.NavigationUtils.PushPageWithoutTabBar(this, new DebentureSesitiveCasePage(saveSuitResult));
							}
						}
						else
						{
							// This code is checked before IsError, so it leads to the failure
							// result page instead of the generic error dialog. Any other error
							// code shows the dialog.
							if (result.ErrorCode == "M0581")
							{
								string textHeader = BrasaRex.Resources.DebentureResources.title_unsuccessful_registration;

								string textDetail = BrasaRex.Resources.DebentureResources.detail_unsuccessful_registration;

								ImageSource imageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

								await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureRegisterResultPage(textHeader, textDetail, imageSource, false), 1);
							}
							else if (result.IsError())
							{
								await Services.ErrorUtils.ShowErrorDialog(this, result);
							}
							else
							{
								string textHeader = BrasaRex.Resources.DebentureResources.title_successful_registration;

								string textDetail = BrasaRex.Resources.DebentureResources.detail_successful_registration;

								ImageSource imageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png");

								await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureRegisterResultPage(textHeader, textDetail, imageSource, true), 1);
							}
						}
					}
					else
					{
						// On the new-score path, sensitive results open the sensitive-case page
						// without calling the server.
						if (saveSuitResult.IsSentitive)
						{
							await Services.NavigationUtils.PushPageWithoutTabBar(this, new DebentureSesitiveCasePage(saveSuitResult));
						}
						else
						{
							Views.Custom.FullWaitingSign.ShowWaitingSign(this);

							ResultEntity result = await PrinoMex.Current.Connection.SuitNewScore(saveSuitResult);

							Views.Custom.FullWaitingSign.RemoveWaitingSign(this);

							// Unlike the existing-score path, every error here, whatever its code,
							// leads to the failure result page and no dialog is shown.
							if (result.IsError())
							{
								string textHeader = BrasaRex.Resources.DebentureResources.title_unsuccessful_registration;

								string textDetail = BrasaRex.Resources.DebentureResources.detail_unsuccessful_registration;

								ImageSource imageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

								await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureRegisterResultPage(textHeader, textDetail, imageSource, false), 1);
							}
							else
							{
								string textHeader = BrasaRex.Resources.DebentureResources.title_successful_registration;

								string textDetail = BrasaRex.Resources.DebentureResources.detail_successful_registration;

								ImageSource imageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png");

								await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new DebentureRegisterResultPage(textHeader, textDetail, imageSource, true), 1);
							}
						}
					}

					// Final removal for all branches, including the sensitive branch that made no
					// server call.
					Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
				});
			}
			catch (Exception)
			{
			}
		}
	}
}
