using BrasaRex.ViewModels.Billers;

namespace BrasaRex.Views.Common
{
    public enum BillerFlow
    {
        /// <summary>
        /// Where the biller flow was entered. FromTransaction is 0, the default value.
        /// </summary>
        FromTransaction,
        FromFavorite,
        FromAutoPay,
        FromEWallet,
        /// <summary>
        /// The coop search page opened to find a coop; its header reads the find-coop title.
        /// </summary>
        FindCoop
    }
}
