/*
 * Hosts an AccountSelectionRow as a list cell and gives it each new binding context as its
 * account; a non-AccountEntity context becomes null, which the row ignores.
 */
using Xamarin.Forms;

using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
	public class AccountSelectionRowViewCell : ViewCell
	{
		AccountSelectionRow row;

        public AccountSelectionRowViewCell () : this(true)
        {
        }

        public AccountSelectionRowViewCell(bool isMaskAccount)
        {
            row = new AccountSelectionRow(isMaskAccount);
            View = row;
        }

		protected override void OnBindingContextChanged()
		{
			var account = BindingContext as AccountEntity;
			row.Account = account;
		    base.OnBindingContextChanged();
		}
    }
}
