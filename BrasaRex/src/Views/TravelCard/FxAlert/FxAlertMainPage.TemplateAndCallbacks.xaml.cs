/*
 * Builds the row template for the currency list and defines two nested callbacks that the page
 * hands to other screens. The account callback takes the chosen source account and passes it back
 * to the page on the main thread. The OTP callback confirms either an advance-buy order or a rate
 * alert, then sends the user to a success, error, unlock or logout path. UI work triggered from
 * the callbacks is queued with Device.BeginInvokeOnMainThread. The OTP callback uses the
 * connection from PrinoMex.Current and the page's static _Currency field.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.ViewModels.TravelCard;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.UnlockOTP;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.FxAlert
{
	public partial class FxAlertMainPage : DisableDarkModePage
	{

        /// <summary>
        /// Returns a template rather than a cell. The factory lambda runs for each row the list
        /// creates, so every row gets its own grid, and its bindings resolve against that row's
        /// item, which is expected to expose FlagPath and Ccy.
        /// </summary>
        private static DataTemplate CreateCurrencyItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The height of 61 matches the content. Row 0 holds the 30-high flag plus its 15
                // top margin, which is 45. Row 1 holds the 1-high separator plus its 15 top
                // margin, which is 16. Together that is 61.
                CustomViewCellFxAlert cell = new CustomViewCellFxAlert
                {
                    IsEnabled = true,
                    Height = 61
                };

                Grid grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Row 0 holds the flag and the label and row 1 the separator. Auto rows size to
                // their content plus margins.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The auto column fits the 30-wide flag and its 21 left margin. The star column
                // gives the currency label the rest of the width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                CircleImage flagImage = new CircleImage
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Margin = new Thickness(21, 15, 0, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Aspect = Aspect.AspectFill
                };
                flagImage.SetBinding(Image.SourceProperty, "FlagPath");
                Grid.SetRow(flagImage, 0);
                Grid.SetColumn(flagImage, 0);
                grid.Children.Add(flagImage);

                // Only the third span is bound. For a Ccy of "USD" the label reads "1  USD" with
                // two spaces, because the first span already ends in a space.
                Span ccySpan = new Span();
                ccySpan.SetBinding(Span.TextProperty, "Ccy");
                FormattedString formattedString = new FormattedString();
                formattedString.Spans.Add(new Span { Text = "1 " });
                formattedString.Spans.Add(new Span { Text = " " });
                formattedString.Spans.Add(ccySpan);

                Label currencyLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(33, 15, 0, 0),
                    FormattedText = formattedString
                };
                Grid.SetRow(currencyLabel, 0);
                Grid.SetColumn(currencyLabel, 1);
                grid.Children.Add(currencyLabel);

                // The 21 left margin lines the separator up with the flag's left edge. It spans
                // both columns under the row content.
                BoxView separator = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 1,
                    Margin = new Thickness(21, 15, 0, 0),
                    HeightRequest = 1,
                    Color = Color.FromRgb(216, 216, 216)
                };
                Grid.SetRow(separator, 1);
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// Accepts every account, since IsAccountSelectable returns true, and hands the picked one
        /// back to the page that created it.
        /// </summary>
        private class FromAccountSelectionViewCallback : IAccountSelectionViewCallback
        {
            private FxAlertMainPage fxAlertMainPage;

            public FromAccountSelectionViewCallback(FxAlertMainPage fxAlertMainPage)
            {
                this.fxAlertMainPage = fxAlertMainPage;
            }

            public bool IsAccountSelectable(object account)
            {
                return true;
            }

            public void OnAccountSelected(object account)
            {
                // For an AccountEntity with a non-empty Ref_CR038, that value replaces AccNo and
                // Ref_CR038 is set to null. This changes the object itself, so a second selection
                // of the same object keeps the new AccNo. Objects of any other type pass through
                // unchanged.
                if (account is AccountEntity accountEntity)
                {
                    if (!accountEntity.Ref_CR038.IsNullOrEmpty())
                    {
                        accountEntity.AccNo = accountEntity.Ref_CR038;
                        accountEntity.Ref_CR038 = null;
                    }
                }

                // The page's handler runs later on the main thread. OnAccountSelected returns
                // before that handler finishes, and the caller never sees its exceptions.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await fxAlertMainPage.OnFromAccountSelected(account);
                });
            }

            public Page GetPage()
            {
                return fxAlertMainPage;
            }
        }

        /// <summary>
        /// The auto-buy flag given at construction decides which confirmation call OnConfirmOTP
        /// makes. The card number later selects the alert page shown on success.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            TransactionEntity _transaction;
            /// <summary>
            /// Read once, when the callback is constructed.
            /// </summary>
            private SyrorelConnection connection = PrinoMex.Current.Connection;

            string cardNumber;

            private bool isAutoBuy;

            public MyOTPCallback(TransactionEntity transaction,bool isAutoBuy, string cardNo)
            {
                this.isAutoBuy = isAutoBuy;
                cardNumber = cardNo;
                _transaction = transaction;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns false only when the server answers X03. Every other path, exceptions
            /// included, returns true. The waiting sign shown first is removed in finally,
            /// whichever path runs.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(page);

                    ResultEntity result = null;


                    // Keeps only the digits of the card number, so "1234-5678 9012" becomes
                    // "123456789012". A null card number throws here, and the catch below shows
                    // that as an error dialog.
                    string filterDigit = string.Join("",cardNumber.ToCharArray().Where(char.IsDigit));


                    // Both service calls pass the same activity type together with the OTP
                    // reference and the password. Only the endpoint differs.
                    if(isAutoBuy)
                    {
                        result = await connection.ConfirmSetAdvanceBuy(ActivityType.AdvanceBuyingOrder, otpReferenceNo, otpPasword);
                    }
                    else
                    {
                        result = await connection.ConfirmSetAlertFxRate(ActivityType.AdvanceBuyingOrder, otpReferenceNo, otpPasword);
                    }

                    // On success a result screen is pushed without the tab bar. Its done button
                    // leads to the FxAlertPage built from the card digits and the currency.
                    if (result != null && !result.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            Page currentPage = NavigationUtils.GetCurrentPage();

                            // _Currency is read when this queued lambda runs, not when the OTP was
                            // confirmed.
                            FxAlertPage fxAlertPage = new FxAlertPage(filterDigit, FxAlertMainPage._Currency);

                            CardApplyErrorPageViewModel cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel(null, fxAlertPage, TravelCardResources.fx_alert_set_pref_rate_success, 
                                TravelCardResources.result_button_done, TravelCardResources.card_apply_alert_success_image,NextPageMode.ToNextPage);

                            await NavigationUtils.PushPageWithoutTabBar(currentPage, new CardApplyErrorPage(cardApplyErrorPageViewModel));
                        });
                    }
                    else if (result != null)
                    {
                        // X03 leaves at once with no message or navigation. The finally block
                        // still removes the waiting sign.
                        if (result.ErrorCode == "X03")
                        {
                            return false;
                        }

                        // These codes start the unlock flow. The OTP page stays on the stack until
                        // UnlockOTPMethod removes it.
                        if (result.ErrorCode == "M0293" || result.ErrorCode == "K0293")
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await UnlockOTPMethod(page);
                            });
                        }
                        else if(result.ErrorCode == "M0043" || result.ErrorCode == "M0044" || result.ErrorCode == "M0292")
                        {
                            // For these codes the OTP field is cleared so the user can type it
                            // again, and the server's message is shown over the same page.
                            page.ClearOTP();
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.DisplayAlert("", result.ErrorMessage, "OK");
                            });
                        }
                        else
                        {
                            // Any other error code pushes the failure screen with the server's
                            // message and a retry button, in ToMainPage mode.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                CardApplyErrorPageViewModel cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel(result.ErrorMessage,
                                    null, TravelCardResources.fx_alert_set_pref_rate_fail,
                                    TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToMainPage);
                                await page.Navigation.PushAsync(new CardApplyErrorPage(cardApplyErrorPageViewModel));
                                
                            });
                        }
                    }
                    else
                    {
                        // A null result gets the same failure screen, with the generic
                        // unexpected-error text and an X12 suffix.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            CardApplyErrorPageViewModel cardApplyErrorPageViewModel = new CardApplyErrorPageViewModel(StringResources.error_message_unexpected + " (X12)", 
                                null, TravelCardResources.fx_alert_set_pref_rate_fail, 
                                TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image, NextPageMode.ToMainPage);
                            await page.Navigation.PushAsync(new CardApplyErrorPage(cardApplyErrorPageViewModel));
                        });
                    }
                }
                catch (Exception ex)
                {
                    // The dialog replaces any navigation, and the method still returns true.
                    await ErrorUtils.ShowErrorDialog(page, ex);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(page);
                }
                return true;
            }


            /// <summary>
            /// On OK it checks the customer's CASA status using the MD5 of the customer ID and
            /// pushes the matching unlock screen. On Cancel it clears the OTP, logs out and returns
            /// to the login page.
            /// </summary>
            private async Task UnlockOTPMethod(ConfirmOTPNewPage page)
            {
                bool isSuccess = true;
                int StateFlow = 1;
                if (await page.DisplayAlert(UserProfileResources.UnlockOTP_confirm_unlock_title,
                    UserProfileResources.UnlockOTP_confirm_unlock_desc, StringResources.button_ok, StringResources.button_Cancel))
                {
                    // The network call runs on the thread pool. The awaited task ends once the UI
                    // work has been queued, so this method returns before any alert or navigation
                    // finishes.
                    await Task.Run(async () =>
                    {
                        ResultEntity response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            if (response == null || response.IsError())
                            {
                                isSuccess = false;


                                // Falls back to the generic message when there is no response at
                                // all.
                                await page.DisplayAlert("", response?.ErrorMessage ?? StringResources.error_message_unexpected, StringResources.button_ok);
                            }
                            else
                            {
                                isSuccess = true;
                                // StateFlow picks the unlock route. 1 means Result is true and
                                // shows the SubMenuPage menu. 2 means ResultID "-1" and uses the
                                // ZENVARO flow. Any other ID is 3 and uses the BELNERIO flow.
                                if (response.Result == true)
                                {
                                    StateFlow = 1;
                                }
                                else
                                {
                                    if (response.ResultID == "-1")
                                    {
                                        StateFlow = 2;
                                    }
                                    else
                                    {
                                        StateFlow = 3;
                                    }
                                }

                                if (isSuccess == true)
                                {
                                    if (StateFlow == 2)
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.ZENVARO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                    }
                                    else if (StateFlow == 3)
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new UnlockOTPPage(AccountFlow.BELNERIO, ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(1, false)));
                                    }
                                    else
                                    {
                                        await NavigationUtilsExtension.PushPageWithoutTabBar(page, new SubMenuPage(ProcessMode.UserProfile_UnlockOTP, new UnlockOTPMenuCallBack(1, false)));
                                    }

                                }

                            }
                            // Runs after either the error alert is dismissed or the unlock screen
                            // is pushed. Removing the OTP page means going back from the unlock
                            // flow skips it.
                            page.Navigation.RemovePage(page);
                        });

                    });
                }
                else
                {
                    // Clearing the OTP before logging out leaves no entered code on the page when
                    // the login page takes over.
                    page.ClearOTP();
                    await LoginLogoutUtils.LogOut(page, true);
                    await LoginLogoutUtils.BackToLoginPage();
                }
            }
        }
         
    }
}
