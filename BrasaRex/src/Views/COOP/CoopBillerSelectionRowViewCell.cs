/*
 * Wraps a CoopBillerSelectionRow as the cell's view and copies each new binding context into the
 * row's Biller, which redraws the row when the list reuses the cell.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.COOP
{
    public class CoopBillerSelectionRowViewCell : ViewCell
    {
        private CoopBillerSelectionRow row;

        public CoopBillerSelectionRowViewCell()
        {
            row = new CoopBillerSelectionRow();
            View = row;
        }

        protected override void OnBindingContextChanged()
        {
            var ba = BindingContext;

            row.Biller = ba;

            base.OnBindingContextChanged();
        }
    }
}
