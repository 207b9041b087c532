/*
 * Declares EmailVerificationOTPCallback, an empty internal class in the email verification views
 * namespace, with no members.
 */
using BrasaRex.DTO;
using BrasaRex.Interface;
using BrasaRex.Properties;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MainTabs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace BrasaRex.Views.EmailVerification
{
    internal class EmailVerificationOTPCallback
    {
    }
}
