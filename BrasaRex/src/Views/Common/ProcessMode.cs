using BrasaRex.ViewModels.Factory;

namespace BrasaRex.Views.Common
{
    /// <summary>
    /// Handle multi-flow processing.
    /// Instead of using bool type to handle multiple flow, now we use Process Mode,
    /// it's easier to read and maintain.
    /// Note: Please simplify Process Mode as much as possible by use it only when necessary.
    /// </summary>
    public enum ProcessMode
    {
        /// <summary>
        /// Each name is made of a module and an entry point. Other is 9 and serves as the
        /// catch-all.
        /// </summary>
        UserProfile_UnlockOTP,
        UserProfile_ChangeMobile,
        UserProfile_UnlockPin,
        Favorite_FromMore,
        Favorite_FromTxn,
        Hisory_FromMore,
        Hisory_FromTxn,
        Apply_FromMore,
        MoreActions_FromTxn,
        Other
    }
}
