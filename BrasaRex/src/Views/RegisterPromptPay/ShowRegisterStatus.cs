/*
 * Whether to show a registration result: NotShow 0, ShowSuccessful 1, ShowUnsuccessful 2.
 */
namespace BrasaRex.Views.RegisterPromptPay
{
    public enum ShowRegisterStatus
    {
        NotShow = 0, ShowSuccessful = 1, ShowUnsuccessful = 2
    }
}
