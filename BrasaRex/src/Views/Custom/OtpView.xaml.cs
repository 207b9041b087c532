/*
 * Declares an OTP-completed handler delegate that returns a Task and takes a sender and
 * OTPCompletedEventArgs.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BrasaRex.Views.Custom
{
    public delegate Task OTPCompletedEventHandler(object sender, OTPCompletedEventArgs e);
}
