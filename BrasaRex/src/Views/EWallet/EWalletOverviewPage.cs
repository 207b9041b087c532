using BrasaRex.Resources;
using Xamarin.Forms;

namespace BrasaRex.Views.EWallet
{
    /// <summary>
    /// The e-wallet page that MenuUtils.OpenEWalletCashOut opens once the accounts check and the
    /// camera permission have passed. Nothing is handed to it; it shows the e-wallet header.
    /// </summary>
    public class EWalletOverviewPage : ContentPage
    {
        public EWalletOverviewPage()
        {
            Title = EWalletResource.EWallet_Haeder;
        }
    }
}
