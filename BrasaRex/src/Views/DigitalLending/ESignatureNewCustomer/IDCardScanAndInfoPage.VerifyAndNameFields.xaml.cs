/*
 * Handles the ID-card step of the new-customer e-signature flow, covering ID verification and the
 * Thai and English name fields. The Verify handler runs a chain of awaited steps on the main
 * thread: save the draft, check the ID number on the server, get the draft ID, validate the card,
 * save the draft at point 3, log a summary, then open the personal-info page. Each step runs only
 * if the one before it returned true. The field handlers format and validate input on each change
 * and on unfocus, setting each control's line colour and error text. They then call
 * CheckEnableButton to recompute whether Next is enabled. The laser entry is edited without dashes
 * (max 12 characters) and shown with dashes at positions 3 and 10 when it loses focus (max 14
 * characters).
 */
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using BrasaRex.Controls;
using BrasaRex.DAL;
using BrasaRex.DAL.Data.Master;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Styles;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Customer;
using BrasaRex.Views.DepositOpenProduct;
using BrasaRex.Views.OpenNewCasa;
using BrasaRex.Views.DigitalLending.Model;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using Newtonsoft.Json;
using SkiaSharp;
using BrasaRex.Views.DigitalLending.CustomView;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
	public partial class IDCardScanAndInfoPage : ContentPage
	{
		/// <summary>
		/// The flag blocks repeat taps until the work queued on the main thread completes.
		/// </summary>
		private void VerifyButton_OnClicked(object sender, EventArgs e)
		{
			// This outer try covers only the guard and the queuing of work; exceptions raised
			// inside the queued lambda are caught by its own try block.
			try
			{
				if (buttonPressed) return;
				buttonPressed = true;

				// Moving focus to the Next button takes it off the entry that held it, so that
				// entry's Unfocused handler (for example the laser dash formatting) runs before
				// the values are saved.
				BtnNext.Focus();
				Device.BeginInvokeOnMainThread(async () =>
				{
					try
					{
						string message = IFinResources.full_waiting_card_view_title;
						string stampText = string.Empty;
						FullWaitingProcessing.ShowWaiting(this, new FullWaitingCardView(message, stampText));

						// Title is set to a screen name just before TagPostPageView, which tags
						// the page; the scanner handler below uses the same pattern.
						this.Title = "DOPALoading";
						IFinHelper.TagPostPageView(this, null);

						//Save Draft
						SaveData();

						// isProcess starts as true, so the ID check always runs; the flag then
						// gates every later step.
						bool isProcess = true;

						if (isProcess)
						{
							string idNumber = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No;

							// When IFinModel.Instance is null, the null-conditional passes a null
							// draft ID.
							ResultEntity result = await PrinoMex.Current.Connection.NewESignatureCheckIDCardExistingToSYROREL(idNumber, IFinModel.Instance?.DraftId);

							if (result.IsError() == true)
							{
								IFinHelper.TagPostEvent("FailDOPANotRespond", "FAIL");

								isProcess = false;

								FullWaitingSign.RemoveWaitingSign(this);

								// With no server message, ErrorUtils builds the dialog from the
								// result; otherwise the server text is shown as is. Either way the
								// entry turns red with empty error text.
								if (Helper.IsNoValue(result.ErrorMessage))
								{
									await ErrorUtils.ShowErrorDialog(this, result);

									IDCardEntry.ModeLineColor = ColorLineEntry.Red;
									IDCardEntry.ErrorMessage = "";
									IDCardEntry.Focus();
								}
								else
								{
									DglDisplayAlert displayAlert = new DglDisplayAlert("Example Banking App", result.ErrorMessage, string.Empty, IFinResources.ok, 256);
									DglDisplayAlert.Show(this, displayAlert);
									// The handler is attached after Show, and the entry is reset
									// only when the user taps OK.
									displayAlert.BtnRightClicked += (sender1, e1) =>
									{
										DglDisplayAlert.Close(this);

										IDCardEntry.ModeLineColor = ColorLineEntry.Red;
										IDCardEntry.ErrorMessage = "";
										IDCardEntry.Focus();
									};
								}
							}
							else
							{
								// A true result means the ID number already exists in the checked
								// system, which stops the flow and marks the entry red.
								if (result.Result == true)
								{
									IFinHelper.TagPostEvent("FailExistingCASA", "FAIL");

									isProcess = false;

									FullWaitingSign.RemoveWaitingSign(this);

									DglDisplayAlert displayAlert = new DglDisplayAlert("Example Banking App", IFinResources.esig_field_validation_msg_idcard_existing_syrorel, string.Empty, IFinResources.ok, 256);
									DglDisplayAlert.Show(this, displayAlert);
									displayAlert.BtnRightClicked += (sender1, e1) =>
									{
										DglDisplayAlert.Close(this);

										IDCardEntry.ModeLineColor = ColorLineEntry.Red;
										IDCardEntry.ErrorMessage = IFinResources.esig_field_validation_msg_idcard_existing_syrorel;
										IDCardEntry.Focus();
									};
								}
								else
								{
									// A false result means the ID was not found, so any earlier
									// error styling is cleared and the chain continues.
									isProcess = true;
									IDCardEntry.ModeLineColor = ColorLineEntry.Gray;
									IDCardEntry.ErrorMessage = "";
								}
							}
						}

						if (isProcess)
						{
							//Create Or Get Draft ID
							isProcess = await GetDraftID();
						}

						if (isProcess)
						{
							//ValidateIDCard
							isProcess = await ValidateIDCard();
						}

						if (isProcess)
						{
							//Save Draft
							isProcess = await IFinHelper.IFinSaveDraft(this, false, IFinModel.Instance.DraftId, lastSavePoint = 3, IFinSaveDraftModel.Instance);
						}

						if (isProcess)
						{
							//InsertLogSummary
							isProcess = await InsertLogSummary("EIFIN004");
						}

						// Navigation happens only when all five steps returned true; after any
						// failure the page stays where it is.
						if (isProcess)
						{
							//Next
							await NavigationUtils.PushPageWithoutTabBar(this, new PersonalInfoPage());
						}

						// Reached after both success and failure, but not after an exception,
						// which removes the overlay in the catch block.
						FullWaitingProcessing.RemoveWaiting(this);
					}
					catch (Exception ex)
					{
						Helper.DebugError(this, ex);

						FullWaitingProcessing.RemoveWaiting(this);
						FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, ex);
                    }
					finally
					{
						// Runs after success, failure or exception, so buttonPressed is always
						// released and the Verify button can be used again.
						FullWaitingSign.RemoveWaitingSign(this);
						buttonPressed = false;
					}
				});
			}
			catch (Exception ex)
			{
				// Reached only if something before the queued lambda throws; resetting the flag
				// keeps the button from staying locked.
				Helper.DebugError(this, ex);

				FullWaitingProcessing.RemoveWaiting(this);
				buttonPressed = false;
			}
		}

		private void LaserEntry_TextChanged(object sender, TextChangedEventArgs eventArgs)
		{
			try
			{
				// An empty laser field disables Next at once and skips the upper-casing.
				if (IFinHelper.ValidateNotNullWithoutRedLine(LaserEntry) == false)
				{
					IsNextButtonEnabled = false;
					return;
				}
				else
				{
					if (eventArgs.OldTextValue != null)
					{
						// A shorter new value is a deletion, for example "ME01" to "ME0". Next is
						// disabled and the text is left unchanged. Removing dashes in
						// LaserEntry_Focused takes this path too.
						if (eventArgs.NewTextValue.Length < eventArgs.OldTextValue.Length)
						{
							IsNextButtonEnabled = false;
							return;
						}
					}

					// Assigning Text raises TextChanged again. For "me01" the new event carries
					// "ME01" with old value "me01". The lengths match, so it is not treated as a
					// deletion, and ToUpper leaves the text unchanged, which ends the repeat.
					LaserEntry.Text = LaserEntry.Text.ToUpper();

					CheckEnableButton();
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void LaserEntry_Focused(object sender, FocusEventArgs e)
		{
			try
			{
				if (!string.IsNullOrEmpty(LaserEntry.Text))
				{
					// The dash at 3 is removed first, which moves the second dash from 11 to 10.
					// "ABC-1234567-89" becomes "ABC1234567-89" and then "ABC123456789", whose 12
					// characters fit the limit set below.
					if ((LaserEntry.Text.Length > 3) && LaserEntry.Text[3] == '-')
					{
						LaserEntry.Text = LaserEntry.Text.Remove(3, 1);
					}
					if ((LaserEntry.Text.Length > 10) && LaserEntry.Text[10] == '-')
					{
						LaserEntry.Text = LaserEntry.Text.Remove(10, 1);
					}
				}

				LaserEntry.MaxLength = 12;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void LaserEntry_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				if (IFinHelper.IsNoValue(LaserEntry.Text))
				{
					LaserEntry.ModeLineColor = ColorLineEntry.Red;
					LaserEntry.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
				}
				else
				{
					// The limit is raised to 14 before the inserts so the two added dashes are not
					// cut off.
					LaserEntry.MaxLength = 14;
					if (LaserEntry.Text.Length > 10)
					{
						// The dash is inserted at 10 before 3, because inserting at 3 first would
						// shift the second position to 11. "ABC123456789" becomes "ABC1234567-89",
						// then "ABC-1234567-89".
						LaserEntry.Text = LaserEntry.Text.Insert(10, "-");
					}
					if (LaserEntry.Text.Length > 3)
					{
						LaserEntry.Text = LaserEntry.Text.Insert(3, "-");
					}

					// The pattern check runs on the dashed form, so it sees the text as displayed.
					if (IFinHelper.ValidateLaserIDPattern(LaserEntry.Text))
					{
						LaserEntry.ModeLineColor = ColorLineEntry.Gray;
						LaserEntry.ErrorMessage = "";
					}
					else
					{
						LaserEntry.ModeLineColor = ColorLineEntry.Red;
						LaserEntry.ErrorMessage = IFinResources.esig_field_validation_msg_idcard_incorrect;
					}
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void PickerTitleName_SelectedIndexChanged(object sender, object e)
		{
			try
			{
				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void PickerTitleName_PickerUnfocused(object sender, FocusEventArgs e)
		{
			try
			{
				IFinHelper.TagPostElement("Title", "Y");

				// The visibility of the data label doubles as the validity result: the line turns
				// grey when a value is present and red otherwise, and the placeholder is shown
				// only when the data label is hidden.
				PickerTitleName.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerTitleName);
				PickerTitleName.ModeLineColor = PickerTitleName.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
				PickerTitleName.lblDisplayPlaceholder.IsVisible = !PickerTitleName.lblDisplayData.IsVisible;

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryFirstNameTH_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// CheckLanguageName receives the bound value, the previous text and a language
				// flag (true here and for the other Thai field, false for the English ones). Its
				// ResultValue is written back to the bound property.
				FirstNameTH = IFinHelper.CheckLanguageName(FirstNameTH, e.OldTextValue, true).ResultValue;

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryFirstNameTH_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				// There are three outcomes: empty gives "please specify", text in the expected
				// language clears the error, and anything else gives the language-only message.
				// The other three name fields follow the same rule.
				if (IFinHelper.IsNoValue(EntryFirstNameTH.Text))
				{
					EntryFirstNameTH.ModeLineColor = ColorLineEntry.Red;
					EntryFirstNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
				}
				else if (IFinHelper.IsLanguageName(EntryFirstNameTH.Text, true))
				{
					EntryFirstNameTH.ModeLineColor = ColorLineEntry.Gray;
					EntryFirstNameTH.ErrorMessage = "";
				}
				else
				{
					EntryFirstNameTH.ModeLineColor = ColorLineEntry.Red;
					EntryFirstNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_thai_language_only;
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryLastNameTH_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// The same rule as the Thai first name, applied to the last name.
				LastNameTH = IFinHelper.CheckLanguageName(LastNameTH, e.OldTextValue, true).ResultValue;
				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryLastNameTH_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				// An empty value is checked first, so a blank field shows "please specify" rather
				// than the language message.
				if (IFinHelper.IsNoValue(EntryLastNameTH.Text))
				{
					EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
					EntryLastNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
				}
				else if (IFinHelper.IsLanguageName(EntryLastNameTH.Text, true))
				{
					EntryLastNameTH.ModeLineColor = ColorLineEntry.Gray;
					EntryLastNameTH.ErrorMessage = "";
				}
				else
				{
					EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
					EntryLastNameTH.ErrorMessage = IFinResources.esig_field_validation_msg_thai_language_only;
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryFirstNameEN_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				// The false flag applies the English rule, matching the English-only message shown
				// on unfocus.
				FirstNameEN = IFinHelper.CheckLanguageName(FirstNameEN, e.OldTextValue, false).ResultValue;
				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryFirstNameEN_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				if (IFinHelper.IsNoValue(EntryFirstNameEN.Text))
				{
					EntryFirstNameEN.ModeLineColor = ColorLineEntry.Red;
					EntryFirstNameEN.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
				}
				else if (IFinHelper.IsLanguageName(EntryFirstNameEN.Text, false))
				{
					EntryFirstNameEN.ModeLineColor = ColorLineEntry.Gray;
					EntryFirstNameEN.ErrorMessage = "";
				}
				else
				{
					EntryFirstNameEN.ModeLineColor = ColorLineEntry.Red;
					EntryFirstNameEN.ErrorMessage = IFinResources.esig_field_validation_msg_eng_language_only;
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryLastNameEN_TextChanged(object sender, TextChangedEventArgs e)
		{
			try
			{
				LastNameEN = IFinHelper.CheckLanguageName(LastNameEN, e.OldTextValue, false).ResultValue;
				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private void EntryLastNameEN_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				// The same three-way check as the English first name, with the English flag.
				if (IFinHelper.IsNoValue(EntryLastNameEN.Text))
				{
					EntryLastNameEN.ModeLineColor = ColorLineEntry.Red;
					EntryLastNameEN.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
				}
				else if (IFinHelper.IsLanguageName(EntryLastNameEN.Text, false))
				{
					EntryLastNameEN.ModeLineColor = ColorLineEntry.Gray;
					EntryLastNameEN.ErrorMessage = "";
				}
				else
				{
					EntryLastNameEN.ModeLineColor = ColorLineEntry.Red;
					EntryLastNameEN.ErrorMessage = IFinResources.esig_field_validation_msg_eng_language_only;
				}

				CheckEnableButton();
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		private async void LaserEntry_IconImageClicked(object sender, System.EventArgs e)
		{
			try
			{
				// new page
				await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureHintLaserPage());

			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

        private void ScanIDCard_Tapped(object sender, System.EventArgs e)
		{
			try
            {
				Title = "IDCardScanner";
				IFinHelper.TagPostPageView(this, null);

				// The OCR service is resolved through DependencyService, and its results arrive
				// asynchronously in HandleIDCardOCRServiceDelegate rather than being returned
				// here.
				IIDCardOCRService oCRService = DependencyService.Get<IIDCardOCRService>();
				oCRService.StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		void OnScrolled(object sender, ScrolledEventArgs e)
		{
			try
			{
				var scrollableArea = sender as ScrollView;
				// Remaining is the distance left to the bottom. With content 1500, view 800 and
				// ScrollY 690, it comes to 10, which is below 21, so Next is rechecked.
				var remaining = scrollableArea.ContentSize.Height - scrollableArea.Height - e.ScrollY;

				if (remaining < ((21)))
				{
					CheckEnableButton();
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}
	}
}
