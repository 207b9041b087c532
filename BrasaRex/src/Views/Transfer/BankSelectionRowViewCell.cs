/*
 * Hosts a BankSelectionRow as a list cell and gives it each new binding context as its bank; a
 * non-BankEntity context becomes null, which the row ignores.
 */
using Xamarin.Forms;

using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
    public class BankSelectionRowViewCell : ViewCell
    {
        BankSelectionRow row;

        public BankSelectionRowViewCell()
        {
            row = new BankSelectionRow();
            View = row;
        }

        protected override void OnBindingContextChanged()
        {
            var account = BindingContext as BankEntity;
            row.Bank = account;
            base.OnBindingContextChanged();
        }
    }
}
