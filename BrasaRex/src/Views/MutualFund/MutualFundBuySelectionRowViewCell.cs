/*
 * Wraps one MutualFundBuySelectionRow as a list cell's view and hands each new binding context to
 * it as its Account.
 */
using Xamarin.Forms;
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Resources;

namespace BrasaRex.Views.MutualFund
{
    class MutualFundBuySelectionRowViewCell : ViewCell
    {
        MutualFundBuySelectionRow row;
        public MutualFundBuySelectionRowViewCell()
        {
            this.row = new MutualFundBuySelectionRow();
            View = this.row;
        }

        public AccountEntity Account
        {
            get;
            private set;
        }


        protected override void OnBindingContextChanged()
        {
            // A context that is not an account becomes null, which the row ignores.
            var account = BindingContext as AccountEntity;
            row.Account = account;
            base.OnBindingContextChanged();
        }

    }

}
