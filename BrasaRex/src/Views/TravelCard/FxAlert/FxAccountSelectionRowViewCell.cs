/*
 * Puts one FxAccountSelectionRow in a list cell; the row is built once per cell, and each
 * binding-context change pushes the new AccountEntity into it so it redraws.
 */
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.FxAlert
{
    public class FxAccountSelectionRowViewCell : ViewCell
    {
		// Properties
        private FxAccountSelectionRow row;

        public FxAccountSelectionRowViewCell() : base()
        {
            row = new FxAccountSelectionRow();
            View = row;
        }

        protected override void OnBindingContextChanged()
        {
            // The cast requires the context to be an AccountEntity or null; a null context leaves
            // the row showing its previous account.
            AccountEntity item = (AccountEntity)BindingContext;
            row.Account = item;
            
            base.OnBindingContextChanged();
        }
    }
}
