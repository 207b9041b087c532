/*
 * Single void call that sets field visibility on an AccountInfoViewModel.
 */
namespace BrasaRex.ViewModels.AccountInfo.Visibility
{
    public interface IVisibilityConfigurator
    {
        void ConfigureVisibility(AccountInfoViewModel accountInfo);
    }
}
