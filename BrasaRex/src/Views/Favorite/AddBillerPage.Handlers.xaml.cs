/*
 * Drives a page where the user enters up to three biller references, plus a nickname when saving a
 * favorite, and then either returns the filled biller to the calling flow or saves it as a
 * favorite on the server. OnAppearing runs its setup only once per page instance. It refreshes
 * BillerData from the server unless the flow is FromAutoPay, then picks the header and navigation
 * controls from currentMode and _paymentMode. The text-change handlers re-evaluate the submit
 * button. Next_OnClicked validates on a background task and then, by mode, publishes the biller
 * through MessagingCenter or calls AddFavoriteBiller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.RestClient;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Custom.Common;
using BrasaRex.Views.Transfer;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Favorite
{
    public partial class AddBillerPage : ContentPage
    {
        /// <summary>
        /// Any exception during setup clears the indicator, shows an error dialog and pops this
        /// page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                if (!_initialForm)
                {
                    // The flag is set before the first await, so a second OnAppearing, for example
                    // after a dialog closes, does not repeat the lookup or reset the header.
                    _initialForm = true;
                    var billerCode = BillerData.BillerID;

                    // Mode from biller flow => no need to query biller they already have one
                    if (currentMode != BillerFlow.FromAutoPay)
                    {
                        // A null response leaves the existing BillerData and image unchanged.
                        var queryBiller = await PrinoMex.Current.Connection
                            .GetBillerByBillerCode(billerCode);

                        // A server error shows its dialog and leaves the page; the return skips
                        // the remaining setup.
                        if (queryBiller != null && queryBiller.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, queryBiller);
                            await Navigation.PopAsync();
                            return;
                        }

                        if (queryBiller != null)
                        {
                            // The server copy replaces the passed-in biller, and its image is
                            // taken along with it.
                            BillerData = queryBiller;
                            BillerData_ImageSource = queryBiller.ImageSource;
                        }
                    }

                    // The displays are refreshed after BillerData may have been replaced, so they
                    // show the server's version of the biller.
                    UpdateBillerRefDisplay();
                    UpdateBillerDescriptionDisplay();

                    // FromTransaction and FromAutoPay share the same visibility settings, and the
                    // inner switch only chooses the header text for each of them.
                    switch (currentMode)
                    {
                        case BillerFlow.FromTransaction:
                        case BillerFlow.FromAutoPay: // go from autopay page
                            switch (currentMode) {
                                case BillerFlow.FromTransaction:
                                {
                                    // A top-up payment gets its own header, and any other payment
                                    // mode uses the transaction header.
                                    if (_paymentMode ==
                                        BillPaymentTransferPageCallback.PaymentModes.TopUp) {
                                        Page_Header = FavoriteResources.Addbiller_page_header_from_topup;

                                    } else
                                        Page_Header = FavoriteResources.Addbiller_page_header_from_transaction;
                                    break;
                                    }
                                case BillerFlow.FromAutoPay:
                                    Page_Header = FavoriteResources.Addbiller_page_header_from_autopay;
                                    break;
                            }

                            
                            // In these flows the biller goes back to the caller instead of being
                            // saved, so no nickname is asked for and the page shows a close
                            // control instead of back.
                            IsShowBillerNickName = false;
                            IsShowCloseNavigate = true;
                            IsShowBackNavigate = false;
                            break;

                        // Any other mode, including FromFavorite, is treated as adding a favorite.
                        // For TopUp, both the header and the back title are overridden.
                        default:
                            Page_Header = FavoriteResources.Addbiller_page_header_from_add_fav;
                            NavigationPageTitle = FavoriteResources.Addbiller_page_back_from_add_fav;
                            if (_paymentMode ==
                                BillPaymentTransferPageCallback.PaymentModes.TopUp) {
                                Page_Header = FavoriteResources.Fav_EWallet_Add;
                                NavigationPageTitle = FavoriteResources.BackPage_Favorite;
                            }
                            // Maintain this line incase of Edit biller
                            IsShowBillerNickName = true;
                            IsShowCloseNavigate = false;
                            IsShowBackNavigate = true;
                           
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                this.IsIndicatorRunning = false;
                await ErrorUtils.ShowErrorDialog(this, ex);
                await NavigationUtils.PopPage(this);
            }

            IsIndicatorRunning = false;

        }

        /// <summary>
        /// The close message is sent before LogOutAndClose starts, so subscribers learn of the
        /// close before navigation begins.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Send<Object>(this, "AddBillerPage-close");
            LogOutAndClose();

            return base.OnBackButtonPressed();
        }

        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<Object>(this, "AddBillerPage-close");

            await LogOutAndClose();
        }

        private void BillerNickname_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The underline turns gray when the nickname is empty and yellow once it has text.
                if (string.IsNullOrEmpty(e.NewTextValue))
                {
                    LineColor_BillerNickname = ColorLineEntry.Gray;
                }
                else
                {
                    LineColor_BillerNickname = ColorLineEntry.Yellow;

                }

                // Exceptions are swallowed, so an error while re-evaluating the button never
                // reaches the text-change event.
                EnableSubmitButton();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The reference entries only re-evaluate the submit button. Their validation happens in
        /// Next_OnClicked.
        /// </summary>
        private void Reference1_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EnableSubmitButton();

            }
            catch (Exception)
            {
            }
        }

        private void Reference2_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EnableSubmitButton();

            }
            catch (Exception)
            {
            }
        }

        private void Reference3_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EnableSubmitButton();

            }
            catch (Exception)
            {
            }
        }

        private void Next_OnClicked(object sender, EventArgs e)
        {
            // The button is disabled on the main thread before any work starts, so repeated taps
            // are dropped until the finally block re-enables it.
            if (!((Button) sender).IsEnabled)
                return;
            ((Button) sender).IsEnabled = false;

            // The body runs on a thread-pool thread, so UI changes are marshalled through
            // Device.BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                var errorMessage = "";
                var isValidate = true;

                try
                {
                    // The button was checked and disabled on the main thread before this work
                    // started, so a second tap is ignored until the finally block re-enables it.
                    var isSubmitButtonEnabled = true;

                    if (isSubmitButtonEnabled)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.IsIndicatorRunning = true;
                            ((Button) sender).IsEnabled = false;
                        });

                        // A nickname is required only in FromFavorite mode, and other modes skip
                        // this check.
                        if (isValidate && currentMode == BillerFlow.FromFavorite)
                        {
                            if (string.IsNullOrEmpty(Data_BillerNickname))
                            {
                                isValidate = false;
                                errorMessage = FavoriteResources.Favorite_validate_biller_nickname_null;
                            }
                        }

                        // Each reference check runs only while the earlier ones passed. For
                        // example, if ref1 passes and ref2 fails, ref3 is skipped and errorMessage
                        // keeps ref2's message.
                        if (isValidate)
                        {
                            var checkDataRef1 = await txtBillerRef1_new.IsError();
                            isValidate = checkDataRef1.Result;
                            errorMessage = checkDataRef1.ErrorMessage;
                        }

                        if (isValidate)
                        {
                            var checkDataRef2 = await txtBillerRef2_new.IsError();
                            isValidate = checkDataRef2.Result;
                            errorMessage = checkDataRef2.ErrorMessage;
                        }

                        if (isValidate)
                        {
                            var checkDataRef3 = await txtBillerRef3_new.IsError();
                            isValidate = checkDataRef3.Result;
                            errorMessage = checkDataRef3.ErrorMessage;
                        }

                        if (isValidate)
                        {
                            switch (currentMode)
                            {
                                // The entry values are copied into BillerData. Then, on the main
                                // thread, the biller and the subgroup-pop message are sent before
                                // this page pops, so listeners receive the biller before
                                // navigation changes.
                                case BillerFlow.FromTransaction:
                                    BillerData.Ref1 = txtBillerRef1_new.Value;
                                    BillerData.Ref2 = txtBillerRef2_new.Value;
                                    BillerData.Ref3 = txtBillerRef3_new.Value;

                                    Device.BeginInvokeOnMainThread(
                                        async () =>
                                        {
                                            MessagingCenter.Send<Object, BillerEntity>(this, "selected-biller", BillerData);
                                            MessagingCenter.Send<Object>(this, "pop-subgroup-page");
                                            await NavigationUtils.PopPage(this);
                                        }
                                    );
                                  break;

                                // The autopay flow sends its own message name and closes through
                                // LogOutAndClose instead of a plain pop.
                                case BillerFlow.FromAutoPay:
                                    BillerData.Ref1 = txtBillerRef1_new.Value;
                                    BillerData.Ref2 = txtBillerRef2_new.Value;
                                    BillerData.Ref3 = txtBillerRef3_new.Value;

                                    Device.BeginInvokeOnMainThread(
                                        async () =>
                                        {
                                            MessagingCenter.Send<Object, BillerEntity>(this, "selected-biller-autopay", BillerData);
                                            await LogOutAndClose();
                                        }
                                    );
                                    break;
                                default:
                                    // The server call receives the Data_Reference properties,
                                    // while the BillerData stored below takes its references from
                                    // the entry controls.
                                    var res = await PrinoMex.Current.Connection.AddFavoriteBiller(BillerData.BillerCateE, BillerData.BillerCode, Data_BillerNickname, Data_Reference1, Data_Reference2, Data_Reference3);

                                    if (res.IsError())
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, res);
                                        });

                                        // Returning here still runs the finally block, so the
                                        // button is re-enabled and the user can retry after the
                                        // error dialog.
                                        return;
                                    }

                                    BillerData.BillerNickName = Data_BillerNickname;
                                    BillerData.Ref1 = txtBillerRef1_new.Value;
                                    BillerData.Ref2 = txtBillerRef2_new.Value;
                                    BillerData.Ref3 = txtBillerRef3_new.Value;

                                    // This message is sent from the background thread, so its
                                    // subscribers run there, before the page is popped.
                                    MessagingCenter.Send<Object, BillerEntity>(this, "add-favorite-biller-success", BillerData);

                                    Device.BeginInvokeOnMainThread(
                                        async () =>
                                        {
                                            await NavigationUtils
                                                .PopPage(this);
                                        });
                                    break;


                            }
                        }
                        else
                        {
                            // Only the message from the first failed check is shown.
                            Device.BeginInvokeOnMainThread(
                                async () =>
                                {
                                    IsIndicatorRunning = false;
                                    await DisplayAlert(null, errorMessage, StringResources.button_ok);
                                }
                            );
                        }
                    }
                }
                catch (Exception)
                {
                    // An exception here only clears the indicator, and no message is shown to the
                    // user.
                    Device.BeginInvokeOnMainThread(() => { this.IsIndicatorRunning = false; });
                }
                finally
                {
                    // This block runs after every outcome, including success, and restores the
                    // button and indicator on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ((Button) sender).IsEnabled = true;
                        this.IsIndicatorRunning = false;
                    });
                }
            });
        }

        /// <summary>
        /// The modal pop is not awaited, so the close message is sent while the pop may still be in
        /// progress.
        /// </summary>
        public void CloseButton_OnClicked(object sender, System.EventArgs e)
        {
            // The purpose is handle colse the page modal or flow event.
            Navigation.PopModalAsync();
            MessagingCenter.Send<Object>(this, "AddBillerPage-close");
        }
    }
}
