/*
 * Saves the rendered receipt view to the device photo album, automatically when the page first
 * appears and manually through SaveCommand, and enables the Done action once a save succeeds or
 * the automatic retries run out. InitializeAsync has to run first, because it stores the
 * TicketParam and finds the "ReceiptView" element that SaveReceipt captures. The savingTicket flag
 * is swapped atomically, so only one save runs at a time, and a call that arrives during another
 * returns false without doing anything. Separate success flags for automatic and manual saves stop
 * either kind from repeating once it has succeeded.
 */
using System;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Services.Network.NHTTP;
using BrasaRex.SAL;
using BrasaRex.Views;
using BrasaRex.Views.Common;
using BrasaRex.ViewModels.Parameters;
using System.Windows.Input;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Register;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels {
	public class TicketViewModel : ViewModelBase {
		public TicketParam Param {
			get => param;
			set => SetProperty(ref param, value);
		}

		public double SaveActionImageOpactity {
			get => saveActionImageOpactity;
			set => SetProperty(ref saveActionImageOpactity, value);
		}

		public bool IsSaveActionImageVisible {
			get => isSaveActionImageVisible;
			set => SetProperty(ref isSaveActionImageVisible, value);
		}

		public bool IsSavedActionImageVisible {
			get => isSavedActionImageVisible;
			set => SetProperty(ref isSavedActionImageVisible, value);
		}

		public string SaveActionText {
			get => saveActionText;
			set => SetProperty(ref saveActionText, value);
		}

		public ICommand SaveCommand { get; }

		private TicketParam param;
		private double saveActionImageOpactity = 1;
		private bool isSaveActionImageVisible = true;
		private bool isSavedActionImageVisible;
		/// <summary>
		/// Makes AppearingExecute start the automatic save only on the first appearance, while
		/// Param.OnPageAppearing still runs on every appearance.
		/// </summary>
		private bool isFirstLoad = true;
		private bool isUsedToAutoSaveTicketSuccess;
		private bool isUsedToManualSaveTicketSuccess;
		private string saveActionText = RegisterResources.save_this_screen;
		/// <summary>
		/// 0 means idle and 1 means a save is running; SaveReceipt swaps it with
		/// Interlocked.Exchange.
		/// </summary>
		private int savingTicket;
		private View receiptView;
		/// <summary>
		/// Backs CanNextExecute and stays false until SetIsEnableDoneButton(true) runs after a
		/// successful save or after the last automatic attempt.
		/// </summary>
		private bool isCanNextExecute;

		public TicketViewModel() {
			SaveCommand = new Command(async () => {
				await SaveReceipt(false, false);
			});
		}

		public override async void AppearingExecute() {
			Param.OnPageAppearing(this);
			if (isFirstLoad) {
				isFirstLoad = false;
				await AutoSaveReceipt();
			}
		}

		public override bool CanNextExecute() {
			return isCanNextExecute;
		}

		public override async void NextExecute() {
			await Param?.OnDoneClicked(Page);
		}

		public override Task InitializeAsync(object navigationData) {
			if (navigationData is TicketParam navParam) {
				Param = navParam;
				// receiptView is looked up only when Page is already a TicketPage at this point;
				// otherwise it stays null.
				if (Page is TicketPage ticketPage) {
					receiptView = ticketPage.FindByName<View>("ReceiptView");
				}
			}
			return Task.FromResult(true);
		}

		/// <summary>
		/// Returns true only when this call captured and stored the receipt. quietMode suppresses
		/// the failure alert, and autoSave picks which success flag blocks the save and which one
		/// records it.
		/// </summary>
		private async Task<bool> SaveReceipt(bool quietMode, bool autoSave) {
			var saveSuccess = false;
			// Exchange writes 1 and returns the old value, so only a caller that saw 0 goes on; a
			// tap during an automatic attempt is simply dropped.
			if (Interlocked.Exchange(ref savingTicket, 1) == 0) {
				SaveActionImageOpactity = 0.6;
				try {
					// When the matching flag is already set, the capture is skipped and false is
					// returned; after a successful automatic save, a manual tap still saves once
					// because the manual flag is still false.
					if ((autoSave && !isUsedToAutoSaveTicketSuccess) || (!autoSave && !isUsedToManualSaveTicketSuccess)) {
						var path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(receiptView, "Dalviro");
						if (path != null) {
							if (autoSave) {
								isUsedToAutoSaveTicketSuccess = true;
							} else {
								// Only a manual save swaps the icon and the label to the saved
								// state.
								IsSaveActionImageVisible = false;
								IsSavedActionImageVisible = true;
								isUsedToManualSaveTicketSuccess = true;
								SaveActionText = TransferResources.result_action_saved;
							}
							saveSuccess = true;
							// Both kinds of save show a notice that hides after 5000 ms.
							TopNotificationView.ShowTopNotification((ContentPage)Page, RegisterResources.result_message_screen_saved).AutoHide(5000);
							SetIsEnableDoneButton(true);
						} else if (!quietMode) {
							await Page.DisplayAlert(null, RegisterResources.message_cannot_save_screen, StringResources.button_ok);
						}
					}
				} catch (Exception) {
					if (!quietMode) {
						await Page.DisplayAlert(null, RegisterResources.message_cannot_save_screen, StringResources.button_ok);
					}
				}
				// Runs after both success and a caught failure, so the flag is always released for
				// the next call.
				SaveActionImageOpactity = 1;
				Interlocked.Exchange(ref savingTicket, 0);
			}
			return saveSuccess;
		}

		private async Task AutoSaveReceipt() {
			// The wait happens before each attempt: attempt 1 waits 0 ms, attempt 2 waits 1000 ms
			// and attempt 3 waits 2000 ms.
			for (var retry = 1; retry <= 3; retry++) {
				var time = 1000 * (retry - 1);
				if (time > 0) {
					await Task.Delay(time);
				}
				// Only the last attempt shows a failure alert, and it enables Done whatever the
				// outcome.
				if (retry == 3) {
					await SaveReceipt(false, true);
					SetIsEnableDoneButton(true);
				} else {
					var autoSaveSuccess = await SaveReceipt(true, true);
					if (autoSaveSuccess) {
						break;
					}
				}
			}
		}

		private void SetIsEnableDoneButton(bool isEnable) {
			isCanNextExecute = isEnable;
			// Raises a change notice for NextCommand so bindings re-read it and pick up the new
			// CanNextExecute value.
			OnPropertyChanged(nameof(NextCommand));
		}
	}
}
