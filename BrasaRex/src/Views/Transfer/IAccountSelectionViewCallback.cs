/*
 * Account selection view callback; accounts are plain objects, so implementations must cast them
 * to their own type to use them.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public interface IAccountSelectionViewCallback
    {
        void OnAccountSelected(object account);
        bool IsAccountSelectable(object account);
        Page GetPage();
    }
}
