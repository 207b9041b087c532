/*
 * Focus-loss handlers for the SWIFT transfer detail entries each post one fixed element name under
 * the "SwiftTransfer" group with the value "Y" to PrinoMex.Current, and MappingError picks the
 * text to show for a failed BaseEntity result.
 */
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TransferSwift
{
	public partial class TransferSwiftSpecifyAmountPage : DisableDarkModePage
	{
		/// <summary>
		/// Runs on every focus loss without checking the entry's text, so leaving the same field
		/// twice posts the same element twice.
		/// </summary>
		private void BankNameEntry_UnFocused(object sender, FocusEventArgs e)
		{
			PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailBankReceiever", "Y");
		}
		private void BeneficiaryAccNoEntry_UnFocused(object sender, FocusEventArgs e)
		{
			PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverAccountNo", "Y");
		}

		private void IBANEntry_UnFocused(object sender, FocusEventArgs e)
		{
			PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverIban", "Y");
		}

		private void BankCodeEntry_UnFocused(object sender, FocusEventArgs e)
		{
			PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverBankCode", "Y");
		}

		private void BranchEntry_UnFocused(object sender, FocusEventArgs e)
		{
			PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverBankBranch", "Y");
		}

		private void BankAddressEntry_UnFocused(object sender, FocusEventArgs e)
		{
			PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverBankAddress", "Y");
		}
		 
		/// <summary>
		/// A non-empty ErrorMessage is returned unchanged; null or empty falls back to the resource
		/// message with " (X12)" appended.
		/// </summary>
		private string MappingError(BaseEntity error)
		{
			if (!string.IsNullOrEmpty(error.ErrorMessage))
			{
				return error.ErrorMessage;
			}
			return StringResources.error_message_unexpected + " (X12)";
		}
	}
}
