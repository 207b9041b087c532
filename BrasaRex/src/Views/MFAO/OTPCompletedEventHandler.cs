/*
 * Async OTP completion handler; with several subscribers, invoking the delegate returns only the
 * last handler's Task.
 */
using System.Threading.Tasks;

namespace BrasaRex.Views.MFAO
{
    public delegate Task OTPCompletedEventHandler(object sender, OTPCompletedEventArgs e);
}
