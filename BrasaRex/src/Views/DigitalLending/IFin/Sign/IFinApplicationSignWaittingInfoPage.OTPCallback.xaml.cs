/*
 * Handles the OTP step of signing an IFin application through a nested callback that is built with
 * the application and a scanned barcode, then invoked by the OTP page. It first confirms the OTP
 * with the server. On error it either moves to an unsuccessful page or shows a dialog and clears
 * the entered code. When the OTP is accepted it requests disbursement and replaces the OTP page
 * with the completed page, which carries the disbursement response. Every dialog and navigation is
 * posted to the main thread.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using static BrasaRex.DTO.ProvinceList;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using SkiaSharp;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin.Sign
{
    public partial class IFinApplicationSignWaittingInfoPage : ContentPage, IFinApplicationSignPreviewFormPageCallback, IFinApplicationScanBarcodePageCallback
    {
        /// <summary>
        /// Keeps the application and barcode captured when the OTP page is opened, so the confirm
        /// step can submit them later.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {

            private DGLApplicationEntity _application;
            private string _barcode;

            /// <summary>
            /// Both values are stored as given and are read only after the OTP has been accepted.
            /// </summary>
            public MyOTPCallback(DGLApplicationEntity application, string barcode)
            {
                this._application = application;
                this._barcode = barcode;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // Going back just pops the OTP page; the returned task is not awaited.
                page.Navigation.PopAsync();
            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                PrinoMex.Current.PostEvent("ApplyIFin", "ClickSubmitIFinDocumentSigning", "confirm otp");
                FullWaitingSign.ShowWaitingSign(page);
                var responseApply = await PrinoMex.Current.Connection.IFinEnhancementConfirmOTP(otpReferenceNo, otpPasword);
                // The overlay is removed as soon as the response arrives, before any branch shows
                // a dialog or navigates.
                FullWaitingSign.RemoveWaitingSign(page);


                if (responseApply.IsError())
                {
                    // IsUnsuccessPage is nullable, and null counts as false, so such errors fall
                    // through to the plain dialog branch.
                    if (responseApply.IsUnsuccessPage != null && responseApply.IsUnsuccessPage.Value)
                    {
                        if (responseApply.ErrorCode.ToUpper() == "M0293" /*OTP Lock*/)
                        {
                            // The posted lambda is not awaited, so OnConfirmOTP can return before
                            // this navigation completes.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The OTP page is swapped for an unsuccessful page that carries a
                                // fixed "OTPLock" error code instead of the server's response.
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new ESignatureNDIDUnsuccessPage(new BaseEntity
                                {
                                    ErrorCode = "OTPLock"
                                }, null), 1);
                            });                            
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(page, responseApply);
                                // The code is cleared only after the dialog has been awaited, so
                                // the user can type a new one.
                                page.ClearOTP();
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, responseApply);
                            page.ClearOTP();
                        });
                    }
                  
                }
                else
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    // This call runs only after the OTP was accepted and uses the application id
                    // and barcode held by this callback.
                    var response = await PrinoMex.Current.Connection.IFinApplicationSign_ConfirmRequestDisburse(this._application.DGLAppId, this._barcode);                    
                    var result = response;
                    FullWaitingSign.RemoveWaitingSign(page);

                    // Error or not, each outcome opens the completed page with the response, and
                    // that page receives the result itself.
                    if (result.IsError())
                    {
                        if (result.IsUnsuccessPage != null && result.IsUnsuccessPage.Value == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new IFinApplicationSignCompletedPage(result), 1);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new IFinApplicationSignCompletedPage(result), 1);
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new IFinApplicationSignCompletedPage(result), 1);
                        });
                    }
                }

                // True is returned on every path, including errors, so it does not tell the caller
                // whether the OTP was accepted.
                return true;
            }
        }
    }
}
