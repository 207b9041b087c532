/*
 * Keeps the open-account form's FormData in step with its pickers, email entry and address
 * actions, and reports each picker's loss of focus through PrinoMex.Current.PostElement. The
 * objective and source handlers copy the chosen item's ListOfValueID into FormData, and an item
 * whose ID is "99" is refused instead. Every unfocus handler uses the same decision tree:
 * NDIDAltTrustSource, CurrentFlowName and CurrentFlowNameALTTS choose a flow string and an element
 * string, which are posted with the value "Y". The address handlers either open
 * NDIDAddressFormPopupPage with FormData as its AddressInfo (Type 0 for the identity address, 1
 * for the current one) or copy the ID-card address fields into the contact fields. FormData,
 * updateContactAddress and UpdateNextButton are shared with the rest of the page.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using BrasaRex.Views;
using BrasaRex.Business;
using BrasaRex.Resources;
using BrasaRex.Utils;
using BrasaRex.Views.Popup;
using BrasaRex.Views.Custom;
using BrasaRex.DTO.Custom;
using Xamarin.Essentials;
using BrasaRex.Views.Dialog;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Concurrent;

namespace BrasaRex.Views.NDID
{
	public partial class NDIDOpenAccountFormPage : ContentPage
	{
		/// <summary>
		/// Handles a new selection in the objective picker. If OPEN_OBJECTIVEList is null or empty,
		/// nothing happens, so there is no index lookup into a list with no items. UpdateNextButton
		/// runs before FormData.OpenObjective is written or the picker is reset.
		/// </summary>
		async void Objective_Changed(object sender, EventArgs eventArgs)
		{
			if (OPEN_OBJECTIVEList != null && OPEN_OBJECTIVEList.Count > 0)
			{
				UpdateNextButton();
				// The picker's SelectedIndex is used directly as an index into OPEN_OBJECTIVEList.
				// The picker's items must therefore be in the same order as the list, and the
				// index must fall inside its bounds.
				string selected = OPEN_OBJECTIVEList[ObjectivePicker.ctrPicker.SelectedIndex].ListOfValueID;
				
				// An item whose ID is "99" is refused: the alert is awaited, then the picker goes
				// back to index 0. FormData.OpenObjective is not written in this branch, so it
				// keeps whatever value it held before.
				if (selected == "99")
				{
					await DisplayAlert(null, NDIDResources.openaccountform_sorry, StringResources.button_ok);
					ObjectivePicker.ctrPicker.SelectedIndex = 0;
				}
				else
				{
					FormData.OpenObjective = selected;
				}
			}
		}

		/// <summary>
		/// Works like Objective_Changed, but for SOURCE_OF_DEPOSITEList and SourcePicker, and it
		/// writes FormData.SourceOfDeposite. It likewise does nothing when the list is null or
		/// empty.
		/// </summary>
		async void Source_Changed(object sender, EventArgs eventArgs)
		{
			if (SOURCE_OF_DEPOSITEList != null && SOURCE_OF_DEPOSITEList.Count > 0)
			{
				UpdateNextButton();
				string selected = SOURCE_OF_DEPOSITEList[SourcePicker.ctrPicker.SelectedIndex].ListOfValueID;
				// As with the objective, a "99" item shows the sorry alert and puts the picker
				// back to index 0, leaving FormData.SourceOfDeposite unchanged.
				if(selected == "99")
				{
					await DisplayAlert(null, NDIDResources.openaccountform_sorry, StringResources.button_ok);
					SourcePicker.ctrPicker.SelectedIndex = 0;
				}
				else
				{
					FormData.SourceOfDeposite = selected;
				}
			}
		}

		/// <summary>
		/// Runs on every change to the email entry and copies the entry's current text into
		/// FormData.Email as it stands, with no trimming or format check here. UpdateNextButton is
		/// called before the copy.
		/// </summary>
		void Email_Changed(object sender, EventArgs eventArgs)
		{
			UpdateNextButton();
			FormData.Email = EmailEntry.Text;
		}

		/// <summary>
		/// Posts one "Y" element when the sex picker loses focus. With NDIDAltTrustSource false,
		/// ALTTS 6 uses the ExistingNDID pair and any other ALTTS uses the plain pair. With it
		/// true, only ALTTS 3, 4 and 5 have a pair, and any other value posts nothing.
		/// CurrentFlowName 1 chooses the ApplyNewAccount strings and 2 the ApplyNewUser strings;
		/// any other flow name posts nothing. Example: false, flow 2, ALTTS 0 posts
		/// ("ApplyNewUser", "SelectApplyNewUserSex", "Y").
		/// </summary>
		void picker_UnfocusedSex(object sender, FocusEventArgs e)
		{
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						// The flow string and the element string are separate literals on each
						// branch. When adding or renaming a flow, update both in every handler
						// below.
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "SelectApplyNewAccountWithExistingNDIDSex", "Y");
					}
					else {
						PrinoMex.Current.PostElement("ApplyNewAccountWithNdid", "SelectApplyNewAccountWithNdidSex", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "SelectApplyNewUserSex", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewUser", "SelectApplyNewUserSex", "Y");
					}
				}
			}
			else
			{
				// This alternative branch has no else for ALTTS, so an unmatched code posts
				// nothing on focus loss. The non-alternative branch above, by contrast, always
				// posts when the flow name is 1 or 2.
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithIConfirm", "SelectApplyNewAccountWithIConfirmSex", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWith711", "SelectApplyNewAccountWith711Sex", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingDipChip", "SelectApplyNewAccountWithExistingDipChipSex", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithIConfirm", "SelectApplyNewUserWithIConfirmSex", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWith711", "SelectApplyNewUserWith711Sex", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingDipChip", "SelectApplyNewUserWithExistingDipChipSex", "Y");
					}
				}
			}
		}

		/// <summary>
		/// Posts the status picker's focus loss, using the same flag tree as picker_UnfocusedSex.
		/// The element names end in Status.
		/// </summary>
		void picker_UnfocusedStatus(object sender, FocusEventArgs e)
		{
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "SelectApplyNewAccountWithExistingNDIDStatus", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithNdid", "SelectApplyNewAccountWithNdidStatus", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						// In flow 2 with ALTTS 6, the element string includes WithExistingNDID.
						// The sex handler's matching branch does not, so these names cannot be
						// generated from one pattern.
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "SelectApplyNewUserWithExistingNDIDStatus", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewUser", "SelectApplyNewUserStatus", "Y");
					}
				}
			}
			else
			{
				// Alternative flows: ALTTS 3, 4 and 5 map to their own flow strings, and the
				// literals are passed to PostElement exactly as written.
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithIConfirm", "SelectApplyNewAccountWithIConfirmStatus", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWith711 ", "SelectApplyNewAccountWith711Status", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingDipChip", "SelectApplyNewAccountWithExistingDipChipStatus", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithIConfirm", "SelectApplyNewUserWithIConfirmStatus", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWith711", "SelectApplyNewUserWith711Status", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingDipChip", "SelectApplyNewUserWithExistingDipChipStatus", "Y");
					}
				}
			}
		}

		/// <summary>
		/// Posts the job picker's focus loss through the same three-level decision on
		/// NDIDAltTrustSource, CurrentFlowName and CurrentFlowNameALTTS. The element names end in
		/// Job.
		/// </summary>
		void picker_UnfocusedJob(object sender, FocusEventArgs e)
		{
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "SelectApplyNewAccountWithExistingNDIDJob", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithNdid", "SelectApplyNewAccountWithNdidJob", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "SelectApplyNewUserWithExistingNDIDJob", "Y");
					}
					else
					{
						// In flow 2 outside the alternative path with ALTTS other than 6, the
						// element string is "ApplyNewUserJob", passed as written.
						PrinoMex.Current.PostElement("ApplyNewUser", "ApplyNewUserJob", "Y");
					}
				}
			}
			else
			{
				// On the alternative path, each of ALTTS 3, 4 and 5 posts its own Job element, and
				// other codes post nothing.
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithIConfirm", "SelectApplyNewAccountWithIConfirmJob", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWith711", "SelectApplyNewAccountWith711Job", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingDipChip", "SelectApplyNewAccountWithExistingDipChipJob", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithIConfirm", "SelectApplyNewUserWithIConfirmJob", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWith711", "SelectApplyNewUserWith711Job", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingDipChip", "SelectApplyNewUserWithExistingDipChipJob", "Y");
					}
				}
			}
		}

		/// <summary>
		/// Posts the income picker's focus loss with element names ending in SourceOfIncome. The
		/// branch choice is the same as in the sex handler, so a flow name other than 1 or 2 sends
		/// nothing.
		/// </summary>
		void picker_UnfocusedIncome(object sender, FocusEventArgs e)
		{
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "SelectApplyNewAccountWithExistingNDIDSourceOfIncome", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithNdid", "SelectApplyNewAccountWithNdidSourceOfIncome", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "SelectApplyNewUserWithExistingNDIDSourceOfIncome", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewUser", "SelectApplyNewUserSourceOfIncome", "Y");
					}
				}
			}
			else
			{
				// Alternative path for income: flow 1 posts the ApplyNewAccount variants and flow
				// 2 the ApplyNewUser variants, one per ALTTS value from 3 to 5.
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithIConfirm", "SelectApplyNewAccountWithIConfirmSourceOfIncome", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWith711", "SelectApplyNewAccountWith711SourceOfIncome", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingDipChip", "SelectApplyNewAccountWithExistingDipChipSourceOfIncome", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithIConfirm", "SelectApplyNewUserWithIConfirmSourceOfIncome", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWith711", "SelectApplyNewUserWith711SourceOfIncome", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingDipChip", "SelectApplyNewUserWithExistingDipChipSourceOfIncome", "Y");
					}
				}
			}
		}

		/// <summary>
		/// Posts the salary picker's focus loss with element names ending in Salary, following the
		/// same flag tree.
		/// </summary>
		void picker_UnfocusedSalary(object sender, FocusEventArgs e)
		{
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "SelectApplyNewAccountWithExistingNDIDSalary", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithNdid", "SelectApplyNewAccountWithNdidSalary", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "SelectApplyNewUserWithExistingNDIDSalary", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewUser", "SelectApplyNewUserSalary", "Y");
					}
				}
			}
			else
			{
				// Alternative path for salary. Example: true, flow 1, ALTTS 5 posts
				// ("ApplyNewAccountWithExistingDipChip",
				// "SelectApplyNewAccountWithExistingDipChipSalary", "Y").
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithIConfirm", "SelectApplyNewAccountWithIConfirmSalary", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWith711 ", "SelectApplyNewAccountWith711Salary", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingDipChip", "SelectApplyNewAccountWithExistingDipChipSalary", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithIConfirm", "SelectApplyNewUserWithIConfirmSalary", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWith711", "SelectApplyNewUserWith711Salary", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingDipChip", "SelectApplyNewUserWithExistingDipChipSalary", "Y");
					}
				}
			}
		}

		/// <summary>
		/// Posts the objective picker's focus loss with element names ending in OpenObjective. This
		/// is separate from Objective_Changed, which updates FormData when the selection changes.
		/// </summary>
		void picker_UnfocusedObjective(object sender, FocusEventArgs e)
		{
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "SelectApplyNewAccountWithExistingNDIDOpenObjective", "Y");
					}
					else {
						PrinoMex.Current.PostElement("ApplyNewAccountWithNdid", "SelectApplyNewAccountWithNdidOpenObjective", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "SelectApplyNewUserWithExistingNDIDOpenObjective", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewUser", "SelectApplyNewUserOpenObjective", "Y");
					}
				}
			}
			else
			{
				// Alternative path for the objective: ALTTS 3, 4 and 5 each post their
				// OpenObjective element, and other codes post nothing.
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithIConfirm", "SelectApplyNewAccountWithIConfirmOpenObjective", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWith711", "SelectApplyNewAccountWith711OpenObjective", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingDipChip", "SelectApplyNewAccountWithExistingDipChipOpenObjective", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithIConfirm", "SelectApplyNewUserWithIConfirmOpenObjective", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWith711", "SelectApplyNewUserWith711OpenObjective", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingDipChip", "SelectApplyNewUserWithExistingDipChipOpenObjective", "Y");
					}
				}
			}
		}

		/// <summary>
		/// Posts the source picker's focus loss. The element strings here end in
		/// SourceOfIncomeCountry, not in a deposit-related name, so search for that suffix when
		/// tracing this event.
		/// </summary>
		void picker_UnfocusedSource(object sender, FocusEventArgs e)
		{
			if (!PrinoMex.Current.NDIDAltTrustSource)
			{
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingNDID", "SelectApplyNewAccountWithExistingNDIDSourceOfIncomeCountry", "Y");
					}
					else {
						PrinoMex.Current.PostElement("ApplyNewAccountWithNdid", "SelectApplyNewAccountWithNdidSourceOfIncomeCountry", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingNDID", "SelectApplyNewUserWithExistingNDIDSourceOfIncomeCountry", "Y");
					}
					else
					{
						PrinoMex.Current.PostElement("ApplyNewUser", "SelectApplyNewUserSourceOfIncomeCountry", "Y");
					}
				}
			}
			else
			{
				// Alternative path for the source picker, with the same ALTTS mapping as every
				// handler above: 3, 4 and 5 each have their own strings.
				if (PrinoMex.Current.CurrentFlowName == 1)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithIConfirm", "SelectApplyNewAccountWithIConfirmSourceOfIncomeCountry", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWith711", "SelectApplyNewAccountWith711SourceOfIncomeCountry", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewAccountWithExistingDipChip", "SelectApplyNewAccountWithExistingDipChipSourceOfIncomeCountry", "Y");
					}
				}
				else if (PrinoMex.Current.CurrentFlowName == 2)
				{
					if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithIConfirm", "SelectApplyNewUserWithIConfirmSourceOfIncomeCountry", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWith711", "SelectApplyNewUserWith711SourceOfIncomeCountry", "Y");
					}
					else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
					{
						PrinoMex.Current.PostElement("ApplyNewUserWithExistingDipChip", "SelectApplyNewUserWithExistingDipChipSourceOfIncomeCountry", "Y");
					}
				}
			}
		}

		#region Address
		/// <summary>
		/// Shows addressPopupInfo in an alert with an empty title. The alert is not awaited, so the
		/// handler returns while the alert is still on screen.
		/// </summary>
		void OnIdentityPopupInfo(object sender, EventArgs eventArgs)
		{
			DisplayAlert("", addressPopupInfo, StringResources.button_ok);
		}

		/// <summary>
		/// Opens the address editor for the identity address. Type 0 marks the identity address,
		/// and TitleName reuses the header label's text. FormData is handed over as AddressInfo so
		/// the editor works on the page's form data.
		/// </summary>
		void OnIdentityEditValue(object sender, EventArgs eventArgs)
		{
			try
			{
				NDIDAddressFormPopupPage editPopup = new NDIDAddressFormPopupPage()
				{
					TitleName = IdentityAddressHeaderLabel.Text,
					Type = 0,
					AddressInfo = FormData
				};
				// The push is not awaited, so the catch below sees only exceptions raised while
				// building the page or starting the push.
				Navigation.PushAsync(editPopup);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Handles the current-address edit tap. When CurrentLabel has no visible text, the user
		/// first chooses between copying the identity address and entering a new one. When the
		/// label already has text, the editor opens directly. Exceptions in either path are caught
		/// and dropped.
		/// </summary>
		async void OnCurrentEditValue(object sender, EventArgs eventArgs)
		{
			try
			{
				bool check_lblExit = true;
				// IsNullOrWhiteSpace already covers null and empty, so check_lblExit stays true
				// only for a null, empty or whitespace label. Example: a label of "  " keeps it
				// true and shows the action sheet.
				if (!string.IsNullOrEmpty(CurrentLabel.Text) && !string.IsNullOrWhiteSpace(CurrentLabel.Text))
				{
					check_lblExit = false;
				}

				if (check_lblExit)
				{
					string title = NDIDResources.reviewopenaccountform_currentaddress;
					string[] addressArray = new string[] { NDIDResources.openaccountcusinfopage_action_sheet_1, NDIDResources.openaccountcusinfopage_action_sheet_3 };
					// DisplayActionSheet returns the text of the button tapped. Tapping cancel
					// returns the cancel text, which matches neither option, so nothing further
					// happens.
					string action = await DisplayActionSheet(title, NDIDResources.existingkma_button_cancel, null, addressArray);
					// Options are matched by their localized text, so the two resource strings
					// must be different for the two checks to tell them apart.
					if (action.Equals(addressArray[0]))//copy Identity Address
					{
						// The copy runs only when the identity address has a full text. If it is
						// empty, no field changes, but UpdateNextButton is still called.
						if (!string.IsNullOrEmpty(FormData.IDCardAddressFull))
						{
							// updateContactAddress is a page field set here to record that the
							// contact address was filled by copying.
							updateContactAddress = true;

							// Each of the ten contact fields takes its ID-card counterpart, and
							// the label then shows the copied full address. A field added to one
							// address group needs a matching line here.
							FormData.ContactAddressAddrNo = FormData.IDCardAddressAddrNo;
							FormData.ContactAddressMoo = FormData.IDCardAddressMoo;
							FormData.ContactAddressBuilding = FormData.IDCardAddressBuilding;
							FormData.ContactAddressSoi = FormData.IDCardAddressSoi;
							FormData.ContactAddressRoad = FormData.IDCardAddressRoad;
							FormData.ContactAddressSubdistrict = FormData.IDCardAddressSubdistrict;
							FormData.ContactAddressDistrict = FormData.IDCardAddressDistrict;
							FormData.ContactAddressProvince = FormData.IDCardAddressProvince;
							FormData.ContactAddressZipCode = FormData.IDCardAddressZipCode;
							FormData.ContactAddressFull = FormData.IDCardAddressFull;
							CurrentLabel.Text = FormData.IDCardAddressFull;
						}
						UpdateNextButton();
					}
					// This is a plain if after the copy branch. Only one option can match a single
					// returned string, so at most one branch runs.
					if (action.Equals(addressArray[1]))//Edit new Current Address
					{
						// Type 1 marks the current address for the editor, whose title comes from
						// CurrentAddressHeaderLabel.
						NDIDAddressFormPopupPage editPopup = new NDIDAddressFormPopupPage()
						{
							TitleName = CurrentAddressHeaderLabel.Text,
							Type = 1,
							AddressInfo = FormData
						};
						// Unlike the identity handler, this push is awaited, so a failed
						// navigation lands in the catch below.
						await Navigation.PushAsync(editPopup);
					}
				}
				else
				{
					// The label already shows an address, so the copy option is skipped and the
					// editor opens straight on the current address.
					NDIDAddressFormPopupPage editPopup = new NDIDAddressFormPopupPage()
					{
						TitleName = CurrentAddressHeaderLabel.Text,
						Type = 1,
						AddressInfo = FormData
					};
					await Navigation.PushAsync(editPopup);
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion
	}
}
