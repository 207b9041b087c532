/*
 * Shows the loan application's steps page and, when the user accepts, prepares a server-side draft
 * before moving on to the personal information page. The next handler first makes sure a draft ID
 * exists, then saves the draft at save point 1, and navigates only if both steps succeed. The
 * steps share state through the IFinModel and IFinSaveDraftModel singletons. GetDraftID must run
 * before SaveDraft because the save uses the stored DraftId.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IFinStepsPage : ContentPage {
		public IFinStepsPage() {
			InitializeComponent();
			// The bar is hidden, so leaving the page depends on the page's own back button.
			NavigationPage.SetHasNavigationBar(this, false);
		}

		/// <summary>
		/// Returns true if a DraftId is already stored or one is fetched and stored now, and false
		/// on an error result or exception. The request combines customer identity with the
		/// requested amount, term, installment and interest.
		/// </summary>
		private async Task<bool> GetDraftID() {
			try {
				FullWaitingSign.ShowWaitingSign(this);
				if (string.IsNullOrEmpty(IFinModel.Instance.DraftId)) {
					var personalId = IFinModel.Instance.CustomerInfo.CitizenID;
					var firstName = IFinModel.Instance.CustomerInfo.FirstNameTH;
					var lastName = IFinModel.Instance.CustomerInfo.LastNameTH;
					var dob = IFinModel.Instance.CustomerInfo.DOB;
					var resultGetDraftID = await PrinoMex.Current.Connection.IFinGetDraftID(personalId, firstName, lastName, IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Amt,
						IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Term, IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Installment, IFinSaveDraftModel.Instance.saveAllPageDataModel.Request_Interest, "", 0);
					if (resultGetDraftID.IsError()) {
						PrinoMex.Current.PostPageView("iFinESigNotPassCriteria", "ApplyIFin");
						// If IsUnsuccessPage is true, the navigation stack is replaced by the
						// unsuccess page; otherwise an alert is shown. Either way, the UI work is
						// posted to the main thread.
						if (resultGetDraftID.IsUnsuccessPage.Value) {
							Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(resultGetDraftID, null)));
						} else {
							Device.BeginInvokeOnMainThread(async () => await IFinHelper.ShowErrorDisplayAlert(this, resultGetDraftID));
						}
						return false;
					}

					// Storing the ID lets later calls skip the request and lets SaveDraft send it.
					IFinModel.Instance.DraftId = resultGetDraftID.ResultValue;
					return true;
				}
				return true;
			} catch (Exception e) {
				return false;
			} finally  {
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		private async Task<bool> SaveDraft() {
			try {
				FullWaitingSign.ShowWaitingSign(this);
				var lastSavePoint = 1;
				var resultSaveDraft = await PrinoMex.Current.Connection.IFinSaveDraftData(IFinModel.Instance.DraftId, lastSavePoint);
				if (resultSaveDraft.IsError()) {
					PrinoMex.Current.PostPageView("iFinESigNotPassCriteria", "ApplyIFin");
					if (resultSaveDraft.IsUnsuccessPage.Value) {
						Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignature.ESignatureNDIDUnsuccessPage(resultSaveDraft, null)));
					} else {
						Device.BeginInvokeOnMainThread(async () => await IFinHelper.ShowErrorDisplayAlert(this, resultSaveDraft));
					}
					return false;
				}
				// The save point is recorded locally only after the server accepts it.
				IFinHelper.SaveDraftData(lastSavePoint);
				return true;
			} catch (Exception e) {
				return false;
			} finally  {
				FullWaitingSign.RemoveWaitingSign(this);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			PrinoMex.Current.PostPageView("iFinStep", "ApplyIFin");
		}

		private async void NextButton_OnClicked(object sender, EventArgs e)
		{
			try {
				PrinoMex.Current.PostEvent("ApplyIFin", "iFinStepAccept", "Y");
				// Each step runs only if the previous one returned true. A false stops the chain
				// without navigating, since the failing step has already shown its own error UI.
				await Task.Run(async () => {
					var result = true;
					if (result) {
						result = await GetDraftID();
					}
					if (result) {
						result = await SaveDraft();
					}
					if (result) {
						Device.BeginInvokeOnMainThread(async () => {
							FullWaitingSign.RemoveWaitingSign(this);
							await Navigation.PushAsync(new IFinPersonalInfoLaserPage());
						});
						FullWaitingSign.RemoveWaitingSign(this);
					}
				});
			} catch (Exception ex) {
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}


		protected override bool OnBackButtonPressed() {
			// Returning true consumes the hardware back press, so only BackButton_OnClicked leaves
			// the page.
			return true;
		}

		private async void BackButton_OnClicked(object sender, EventArgs e)
		{
			await NavigationUtils.PopPage(this);
		}
	}
}
