/*
 * Android side of the app's lifecycle and payment hand-off. It can kill the process, return a
 * payment status to the activity that launched the app for a result, or send a status back to a
 * partner by opening a callback URL with the token and status appended as query parameters.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using BrasaRex.Services;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.ApplicationManagementService))]
namespace BrasaRex.Droid.Services
{
    public class ApplicationManagementService : IApplicationManagementService
    {
        public void CloseApp()
        {
            Process.KillProcess(Process.MyPid());
        }

        public void PaymentStatusFacebookPay(string paymentStatus, string invoiceId)
        {
            // This assumes Forms.Context is an Activity. Its caller receives Result.Ok with the
            // payment_status extra, and Finish then closes it.
            Activity activity = (Activity)Forms.Context;
            
            Intent result = new Intent();
            result.PutExtra("payment_status", paymentStatus);

            activity.SetResult(Result.Ok, result);
            activity.Finish();
        }
        
        public void PaymentStatusMakeAPay(string status, string makeAPayTokenId, string callBackPartnerUrl)
        {
            // The query is built by plain concatenation. A base B, token T1 and status ok open
            // B?invoice_id=T1&payment_status=ok, which assumes B has no query string of its own.
            Device.OpenUri(new Uri(callBackPartnerUrl + "?invoice_id=" + makeAPayTokenId + "&payment_status=" + status));
        }

        public void DirectPayCallBackPartner(string status, string directPayTokenId, string callBackPartnerUrl)
        {
            // Same pattern with different parameter names: B, T1 and ok give
            // B?register_id=T1&register_status=ok.
            Device.OpenUri(new Uri(callBackPartnerUrl + "?register_id=" + directPayTokenId + "&register_status=" + status));
        }

        public void VerifyStatusD4V(string status, string D4VTokenId, string callBackPartnerUrl)
        {
            Device.OpenUri(new Uri(callBackPartnerUrl + "?token_id=" + D4VTokenId + "&verify_status=" + status));
        }

        /// <summary>
        /// This does nothing on Android.
        /// </summary>
        public void ShowHideStatusBar(bool hidden)
        {
        }
    }
}
