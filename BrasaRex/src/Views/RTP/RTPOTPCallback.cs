/*
 * Drives the OTP confirmation step for registering or deregistering RTP proxies. The OTP page
 * calls OnConfirmOTP, which runs RTPRegisterOTP. That method shows a waiting sign, sends the OTP
 * to the register or deregister request chosen by the mode given to the constructor, and then
 * opens a result page, an unsuccess page or an error dialog. Before it shows the result page, it
 * copies the user's choices from the list given to the constructor onto the matching entries of
 * the server response, so that page shows both. Navigation is queued on the main thread and runs
 * after the boolean result has been returned.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.RestAPI.Response;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.RTP
{
    public class RTPOTPCallback : ConfirmOTPCallbackNew
    {
        /// <summary>
        /// Selects which request RTPRegisterOTP sends; a value other than Register or DeRegister
        /// sends no request and leaves the response as a new, empty list.
        /// </summary>
        private RTPRequest currentMode;

        // Add a DTO for register RTP
        private RTPRegisterInfoList _rtp { get; set; }


        public RTPOTPCallback(RTPRequest mode, RTPRegisterInfoList rtp)
        {
            currentMode = mode;
            // Holds the user's per-proxy selections; its entries are read during the merge, and
            // its error fields are overwritten with the server's.
            _rtp = rtp;
        }


        /// <summary>
        /// Back only pops the OTP page; no request is sent.
        /// </summary>
        public override void OnBackNaviagePage(ConfirmOTPNewPage page)
        {
            page.Navigation.PopAsync();
        }

        /// <summary>
        /// This handles the event that is triggered whenever the user clicks on Confirm button
        /// </summary>
        /// <param name="page">page that triggers the event</param>
        /// <param name="otpReferenceNo">OTP reference An internal OTP,for wallet internal usage</param>
        /// <param name="otpPasword">OTP number of the user</param>
        public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
        {
            bool result = await RTPRegisterOTP(page, otpReferenceNo, otpPasword);

            // A false result means an error dialog was shown, so the entered digits are cleared
            // for a retry; a true result moves on to another page.
            if (!result)
            {
                page.ClearOTP();
            }

            return result;

        }

        /// <summary>
        /// Returns true when the flow moves to a result or unsuccess page, and false only when an
        /// error dialog is shown.
        /// </summary>
        public async Task<bool> RTPRegisterOTP(ContentPage page, string otpReferenceNo, string otpPasword)
        {
            FullWaitingSign.ShowWaitingSign(page);

            RTPRegisterInfoList response = new RTPRegisterInfoList();

            if (currentMode == RTPRequest.Register)
            {
                response = await PrinoMex.Current.Connection.RequestRegisterRTP(otpPasword);
            }

            else if (currentMode == RTPRequest.DeRegister)
            {
                response = await PrinoMex.Current.Connection.RequestDeRegisterRTP(otpPasword);
            }

            // The sign is removed before any branch, so it does not stay over the next page or
            // dialog.
            FullWaitingSign.RemoveWaitingSign(page);

            if (response.IsError())
            {
                // Errors flagged for an unsuccess page still return true, so OnConfirmOTP does not
                // clear the OTP.
                if (response.IsUnsuccessPage == true)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        // the first register of RTP, error code = 'M0293'
                        if (response != null && response.RegisterInfo != null && response.RegisterInfo.Count > 0 && response.ErrorCode != "M0293")
                        {
                            // A non-empty proxy list with an error code other than M0293 still
                            // goes to the result page, after the same merge as on success; M0293
                            // or an empty list goes to the unsuccess page instead.
                            _rtp.ErrorCode = response.ErrorCode;
                            _rtp.ErrorMessage = response.ErrorMessage;

                            if (response.RegisterInfo != null && response.RegisterInfo.Count > 0)
                            {
                                foreach (var item in _rtp.RegisterInfo)
                                {
                                    if (item != null)
                                    {
                                        // Entries are matched by ProxyID; local entries without a
                                        // match are skipped, and response entries without a local
                                        // match keep the server's values.
                                        var rtp = response.RegisterInfo.Find(x => x.ProxyID == item.ProxyID);
                                        if (rtp != null)
                                        {
                                            // An empty local reference keeps the server's number:
                                            // a local empty value with server value R1 leaves R1.
                                            // The four selection flags are copied in every case.
                                            if (!ExtentionStaticClass.IsNullOrEmpty(item.ReferenceNo))
                                            {
                                                rtp.ReferenceNo = item.ReferenceNo;
                                            }

                                            rtp.selectSend = item.selectSend;
                                            rtp.selectReceiver = item.selectReceiver;
                                            rtp.ReceiverDefault = item.ReceiverDefault;
                                            rtp.RequesterDefault = item.RequesterDefault;
                                        }
                                    }
                                }
                            }

                            await NavigationUtils.PushPageWithoutTabBar(page, new RTPResultRegisterPage(currentMode, response));

                        }
                        else
                        {

                            await NavigationUtils.PushAndRemoveNavigationStack(page, new Transfer.TransferUnsuccessPage(response, currentMode), 1);

                        }
                    });
                    // This returns before the queued navigation runs, because
                    // BeginInvokeOnMainThread only schedules the lambda.
                    return true;
                }
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(page, response);

                });
                // False makes OnConfirmOTP clear the OTP, so the user can retry on the same page.
                return false;
            }
            else
            {
                // Success
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    //Success
                    if (response != null)
                    {
                        // Same merge as in the error branch: the response entries receive the
                        // user's reference numbers and selection flags before the result page
                        // shows them.
                        _rtp.ErrorCode = response.ErrorCode;
                        _rtp.ErrorMessage = response.ErrorMessage;

                        if (response.RegisterInfo != null && response.RegisterInfo.Count > 0)
                        {
                            foreach (var item in _rtp.RegisterInfo)
                            {
                                if (item != null)
                                {
                                    var rtp = response.RegisterInfo.Find(x => x.ProxyID == item.ProxyID);
                                    if (rtp != null)
                                    {
                                        if (!ExtentionStaticClass.IsNullOrEmpty(item.ReferenceNo))
                                        {
                                            rtp.ReferenceNo = item.ReferenceNo;
                                        }

                                        rtp.selectSend = item.selectSend;
                                        rtp.selectReceiver = item.selectReceiver;
                                        rtp.ReceiverDefault = item.ReceiverDefault;
                                        rtp.RequesterDefault = item.RequesterDefault;
                                    }
                                }
                            }
                        }
                    }
                    await NavigationUtils.PushPageWithoutTabBar(page, new RTPResultRegisterPage(currentMode, response));
                });
                return true;
            }

        }
    }

}
