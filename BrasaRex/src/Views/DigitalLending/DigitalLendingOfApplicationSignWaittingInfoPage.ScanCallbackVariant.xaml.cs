/*
 * Handles the steps around signing a digital lending application: it reacts when the barcode scan
 * form is submitted, checks an uploaded signature photo, and confirms disbursement with an OTP.
 * The scan and signature callbacks remove their child page and advance the shared stepsCompleted
 * counter before refreshing the title. A failed signature check instead increments
 * signatureFailCount, alerts the user and starts a new photo. The nested OTP callback keeps the
 * application and barcode it was built with and sends them with the entered OTP.
 */
using System;
using Xamarin.Forms;
using BrasaRex.DTO.DigitalLending;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.DTO;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfApplicationSignWaittingInfoPage : ContentPage, IDigitalLendingOfPreviewFormPageCallback, IDigitalLendingOfScanBarcodePageCallback
    {
        /// <summary>
        /// Carries the application and scanned barcode from construction into the disbursement
        /// confirmation, so both must be known before the OTP page is shown.
        /// </summary>
        private class MyOTPCallback : Views.Common.ConfirmOTPCallbackNew
        {
            private DGLApplicationEntity _application;
            private string _barcode;

            public MyOTPCallback(DGLApplicationEntity application, string barcode)
            {
                _application = application;
                _barcode = barcode;
            }

            public override void OnBackNaviagePage(Views.Common.ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns false on any error so the OTP page stays open. An error flagged
            /// IsUnsuccessPage still leaves for the completed page, while other errors show a
            /// dialog and clear the OTP field for another try.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(Views.Common.ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                var result = await SAL.PrinoMex.Current.Connection.DigitalLending_ConfirmRequestDisburse(otpPasword,
                    _application.DGLAppId, _barcode,
                    null, null);
                FullWaitingSign.RemoveWaitingSign(page);
                if (result.IsError())
                {
                    if (result.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfApplicationSignCompletedPage(result), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                            page.ClearOTP();
                        });
                    }
                    return false;
                }
                // The success path pushes the same completed page as the unsuccess-page error,
                // built from the returned result.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(page, new DigitalLendingOfApplicationSignCompletedPage(result), 1);
                });
                return true;
            }
        }

        public DigitalLendingOfApplicationSignWaittingInfoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Removes the scan page, then advances the step counter and refreshes the title; if the
        /// removal throws, the step is not counted.
        /// </summary>
        async Task IDigitalLendingOfScanBarcodePageCallback.OnScanFormSubmitClick(ContentPage page)
        {
            try
            {
                var form = await DigitalLendingPage.RemovePage<DigitalLendingOfScanBarcodePage>(page);
                stepsCompleted++;
                SetTitle();
            }
            catch (Exception ex) { }
        }

        async Task IDigitalLendingOfPreviewFormPageCallback.UploadSignature(ContentPage page, Attachment attachment)
        {
            FullWaitingSign.ShowWaitingSign(page);
            try
            {
                byte[] data;
                // In-memory bytes take priority, and the file at DataFile is read through the
                // platform file service only when Data is null.
                if (attachment.Data != null)
                {
                    data = attachment.Data;
                }
                else
                {
                    data = DependencyService.Get<IFileService>().ReadFile(attachment.DataFile);
                }
                var result = await SAL.PrinoMex.Current.Connection.DigitalLending_SignatureCheck(_application.ApplyType, data);
                // The waiting sign is removed before branching so that the dialogs that follow are
                // not covered by it.
                FullWaitingSign.RemoveWaitingSign(page);
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    });
                }
                else if(result.TopLeftTriangleDetected != true|| result.BottomRightTriangleDetected != true || result.HasSignature != true)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        signatureFailCount++;
                        string message;
                        // SignatureBoxDetected only affects which message is shown. For example,
                        // with both triangles true, HasSignature false and SignatureBoxDetected
                        // false, the not-A4 message is shown; if the box were true, the
                        // no-signature message would be shown.
                        if(result.TopLeftTriangleDetected != true || result.BottomRightTriangleDetected != true || result.SignatureBoxDetected != true)
                        {
                            message = DigitalLendingResources.sign_ploan_not_a4;
                        }
                        else
                        {
                            message = DigitalLendingResources.sign_ploan_no_signagure;
                        }
                        await page.DisplayAlert(null, message, StringResources.button_ok);
                        // On Android the preview page is removed after a 1000 ms delay, marshalled
                        // back to the main thread, so TakePhoto starts before that removal
                        // happens. Other platforms pop the page at once without animation.
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            _ = Task.Run(async () =>
                            {
                                await Task.Delay(1000);
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    try
                                    {
                                        DigitalLendingPage.RemovePage<DigitalLendingOfPreviewFormPage>(this);
                                    }
                                    catch (Exception) { }
                                });
                            });
                        }
                        else
                        {
                            await page.Navigation.PopAsync(false);
                        }
                        await TakePhoto();
                    });
                }
                else
                {
                    // A passing check pops the preview page and only then counts the step and
                    // updates the title.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.Navigation.PopAsync(false);
                        stepsCompleted++;
                        SetTitle();
                    });
                }
            }
            catch (Exception ex)
            {
                // The waiting sign is removed here as well, so an exception thrown before the
                // normal removal does not leave it on screen.
                FullWaitingSign.RemoveWaitingSign(page);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
