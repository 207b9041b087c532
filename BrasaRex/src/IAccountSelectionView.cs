/*
 * Callbacks a view implements for account-selection loading and for leaving its page.
 */
namespace BrasaRex
{
    public interface IAccountSelectionView
    {
        void OnAccountSelectionLoading();
        void OnPageDisappearing();
    }
}
