/*
 * Drives a page where the user enters reference values for a cooperative biller. On first
 * appearance it fetches the cooperative record for the current biller code, except in the auto-pay
 * flow, and keeps any image path already set. It then sets the header, nickname visibility and
 * navigation buttons from the flow mode and payment mode. Edits to the nickname and reference
 * fields re-run EnableSubmitButton. In the transaction flow, Next copies the three reference
 * entries into BillerData, publishes it as "selected-biller" and closes the page; the back and
 * close handlers send their own messages.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.COOP
{
    public partial class AddRefCoopPage : ContentPage
    {
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // OnAppearing runs again whenever a page pushed on top is popped, so this flag
                // limits the fetch and header setup to the first appearance of each page instance.
                if (!this._initialForm)
                {
                    this._initialForm = true;

                    String billerCode = BillerData.BillerID;

                    // In the auto-pay flow the fetch is skipped and BillerData is shown as it was
                    // passed in.
                    if (this.currentMode != BillerFlow.FromAutoPay)
                    {
                        BillerEntity cOOP = await PrinoMex.Current.Connection.GetCoopByBillerCode(billerCode);
                        // When the server returns an error entity, the dialog is shown and the
                        // page logs out and closes; the return skips all remaining setup,
                        // including the indicator reset after the try block.
                        if (cOOP != null && cOOP.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, cOOP);
                            await LogOutAndClose();
                            return;
                        }

                        if (cOOP != null)
                        {
                            // The fetched entity replaces BillerData below, so a non-empty image
                            // path from the incoming data is copied onto it first; otherwise the
                            // image comes only from the fetched record.
                            if (BillerData != null && !((ExtentionStaticClass.IsNullOrEmpty(BillerData.ImgPath))))
                            {
                                cOOP.ImgPath = BillerData.ImgPath;
                            }
                            BillerData = cOOP;
                            this.BillerData_ImageSource = cOOP.ImageSource;

                        }
                    }

                    // Runs after BillerData may have been replaced, so the display reflects the
                    // fetched record.
                    UpdateBillerRefDisplay();

                    // Transaction and auto-pay share one case that hides the nickname field; every
                    // other mode falls to default, the add-favorite layout, where the nickname is
                    // shown.
                    switch (this.currentMode)
                    {
                        case BillerFlow.FromTransaction:
                        case BillerFlow.FromAutoPay:
                            if (this.currentMode == BillerFlow.FromTransaction)
                            {
                                // Top-up takes priority over the cooperative transaction type; if
                                // transTypeCoop matches none of the three types checked,
                                // Page_Header keeps its previous value.
                                if (this._paymentMode == LoanPaymentTransferCoopPageCallback.PaymentModes.TopUp)
                                {
                                    Page_Header = FavoriteResources.Addbiller_page_header_from_topup;

                                }
                                else if (LoanPaymentTransferCoopPageCallback.transTypeCoop == TransactionType.COOPLoanPayment)
                                {
                                    LoanPaymentTransferCoopPageCallback.transTypeCoop = TransactionType.COOPLoanPayment;
                                    Page_Header = COOPResources.Input_Ref_Text_Con;
                                }
                                else if (LoanPaymentTransferCoopPageCallback.transTypeCoop == TransactionType.COOPDeposit)
                                {
                                    LoanPaymentTransferCoopPageCallback.transTypeCoop = TransactionType.COOPDeposit;
                                    Page_Header = COOPResources.Input_Ref_Text_Dep;
                                }
                                else if (LoanPaymentTransferCoopPageCallback.transTypeCoop == TransactionType.COOPOrdinaryLoanPayment)
                                {
                                    // Ordinary loan payment uses the same header text as loan
                                    // payment; only deposit has its own.
                                    LoanPaymentTransferCoopPageCallback.transTypeCoop = TransactionType.COOPOrdinaryLoanPayment;
                                    Page_Header = COOPResources.Input_Ref_Text_Con;
                                }

                            }
                            else if (this.currentMode == BillerFlow.FromAutoPay)
                            {
                                Page_Header = FavoriteResources.Addbiller_page_header_from_autopay;

                            }

                            this.IsShowBillerNickName = false;
                            this.IsShowCloseNavigate = false;
                            this.IsShowBackNavigate = true;
                            break;

                        default:
                            Page_Header = FavoriteResources.Addbiller_page_header_from_add_fav;
                            this.NavigationPageTitle = FavoriteResources.Addbiller_page_back_from_add_fav;

                            // Top-up overrides both the header and back title set just above.
                            if (this._paymentMode == LoanPaymentTransferCoopPageCallback.PaymentModes.TopUp)
                            {
                                Page_Header = FavoriteResources.Fav_EWallet_Add;
                                this.NavigationPageTitle = FavoriteResources.BackPage_Favorite;
                            }

                            this.IsShowBillerNickName = true;
                            this.IsShowCloseNavigate = false;
                            this.IsShowBackNavigate = true;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception the indicator is cleared, the error is shown, and the modal is
                // popped without animation, closing the page.
                this.IsIndicatorRunning = false;
                await ErrorUtils.ShowErrorDialog(this, ex);
                await this.Navigation.PopModalAsync(false);
            }

            // Reached after both normal completion and a caught exception.
            this.IsIndicatorRunning = false;
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // "FadeBack" is sent before returning false, which leaves the back press unhandled so
            // the platform performs its default navigation.
            MessagingCenter.Send(this, "FadeBack");

            Task.Delay(1000);

            return false;
        }

        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            // The flag is set before the await, so repeated taps during logout are ignored;
            // nothing in this handler resets it.
            if (!isBackButtonClick)
            {
                isBackButtonClick = true;
                MessagingCenter.Send(this, "FadeBack");
                await LogOutAndClose();
            }
        }

        private void BillerNickname_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // handle line color
                if (String.IsNullOrEmpty(e.NewTextValue))
                {
                    // String.IsNullOrEmpty treats whitespace as text, so a nickname of only spaces
                    // still turns the line yellow.
                    this.LineColor_BillerNickname = ColorLineEntry.Gray;

                }
                else
                {
                    this.LineColor_BillerNickname = ColorLineEntry.Yellow;

                }

                // handle submit button
                this.EnableSubmitButton();
            }
            catch (Exception ex)
            {
                // Exceptions are only written to debug output, so a failure in EnableSubmitButton
                // does not escape the text-changed event.
                Debug.WriteLine(ex.StackTrace);

            }
        }

        private void Reference1_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {


                // handle submit button
                this.EnableSubmitButton();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.StackTrace);

            }
        }

        private void Reference2_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {


                // handle submit button
                this.EnableSubmitButton();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.StackTrace);

            }
        }

        private void Reference3_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {


                // Each reference handler only refreshes the submit state; the rules for enabling
                // it live in EnableSubmitButton.
                this.EnableSubmitButton();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.StackTrace);

            }
        }

        private void Next_OnClicked(object sender, EventArgs e)
        {           
            // The enabled check and the disable run together on the main thread, so a second
            // quick tap finds the button already disabled and is ignored.
            Boolean wasEnabled = ((Button)sender).IsEnabled;
            if (!wasEnabled)
            {
                return;
            }
            ((Button)sender).IsEnabled = false;

            // Runs on a background thread; every UI change inside it, including the button and
            // indicator, goes through BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                String errorMessage = "";
                Boolean valid = true;

                try
                {
                    // The enabled state was read and cleared on the main thread before this task
                    // started.
                    if (wasEnabled)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsIndicatorRunning = true;
                            ((Button)sender).IsEnabled = false;
                        });

                        if (valid)
                        {
                            // Only the transaction flow writes the references and publishes; in
                            // other modes the task goes straight to finally, which re-enables the
                            // button.
                            if (currentMode == BillerFlow.FromTransaction)
                            {
                                BillerData.Ref1 = txtBillerRef1_new.Value;
                                BillerData.Ref2 = txtBillerRef2_new.Value;
                                BillerData.Ref3 = txtBillerRef3_new.Value;
                                BillerData.Ref4 = "Pass";

                                Device.BeginInvokeOnMainThread(async () => {
                                    // The sender is typed as Object, so a subscriber must register
                                    // with Object as the sender type to receive this message.
                                    // BillerData carries the new references when it is published,
                                    // before the page closes.
                                    MessagingCenter.Send<Object, BillerEntity>(this, "selected-biller", BillerData);
                                    await LogOutAndClose();

                                });
                            }

                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsIndicatorRunning = false;
                                await DisplayAlert(null, errorMessage, StringResources.button_ok);

                            });
                        }
                    }
                }
                catch (Exception)
                {
                    // Failures are not reported to the user; the indicator is cleared here, and
                    // the finally block also re-enables the button.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsIndicatorRunning = false;
                    });
                }
                finally
                {
                    // Runs after success as well as failure. This callback is queued after the
                    // publish callback, so the button is re-enabled after the message is sent.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                       
                        ((Button)sender).IsEnabled = true;
                        IsIndicatorRunning = false;
                    });
                }
            });
        }


        public void CloseButton_OnClicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so "AddBillerPage-close" is sent immediately, possibly
            // before the modal has finished closing.
            this.Navigation.PopModalAsync();
            MessagingCenter.Send<Object>(this, "AddBillerPage-close");
        }
    }
}
