/*
 * Backs a page that shows a web page of card details above a register button. The constructor
 * stores the old card number, points WebViewSource at a resource URL and wires
 * RegisterButtonClicked to the click handler. On click the handler shows a waiting sign and asks
 * the connection to validate customer info. It then moves on to the card-apply fact sheet or opens
 * an error page, and clears the sign before it ends.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using BrasaRex.Views.HomePage;
using BrasaRex.Views.TravelCard;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard
{
    public class MoreDetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Card number given at construction. When it is null, empty or whitespace, the validation
        /// call is made with no argument instead.
        /// </summary>
        private string _oldCardNumber;

        private string _webViewSource;
        public string WebViewSource
        {
            get { return _webViewSource; }
            set
            {
                _webViewSource = value;
                OnPropertyChanged("WebViewSource");
            }
        }

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }


        /// <summary>
        /// Set once in the constructor and exposed without a setter, so bindings always read the
        /// same Command instance.
        /// </summary>
        private ICommand _registerButtonClicked;
        public ICommand RegisterButtonClicked
        {
            get { return _registerButtonClicked; }
        }

        /// <summary>
        /// Async void because it is bound through a Command. The waiting sign is removed at the end
        /// on every path, and before the "X03" early return.
        /// </summary>
        private async void OnRegisterButtonClicked()
        {
            // The page is captured once, so the waiting sign, the pushes and the later page
            // removal all act on the page that was current at click time, even after new pages are
            // pushed over it.
            var currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            try
            {
                var validationResponse = !ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_oldCardNumber)
                    ? await BrasaRex.SAL.PrinoMex.Current.Connection.ValidateCustomerInfo(_oldCardNumber)
                    : await BrasaRex.SAL.PrinoMex.Current.Connection.ValidateCustomerInfo();
                if (validationResponse != null && !validationResponse.IsError())
                {
                    // On a valid response the fact sheet is pushed with that response. The clicked
                    // page is then dropped from the root NavigationPage's stack so going back
                    // skips it. If MainPage is not a NavigationPage, the page stays.
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new CardApplyFactSheet(validationResponse));
                    if (Application.Current.MainPage is NavigationPage navi)
                    {
                        navi.Navigation.RemovePage(currentPage);
                    }
                }
                else if (validationResponse?.ErrorCode == "X03")
                {
                    // An X03 code ends the handler here with no page and no dialog shown.
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                    return;
                }
                else if (validationResponse != null && validationResponse.ErrorCode == "M0529")
                {
                    // M0529 shows the server's own error message under the failed title, with the
                    // exclamation image.
                    var alertFailedTitle = TravelCardResources.card_apply_alert_failed_title;
                    var alertFailedMessage = validationResponse.ErrorMessage;
                    var alertFailedImage = TravelCardResources.card_apply_alert_exclamation_image;
                    var alertFailedRetry = TravelCardResources.card_apply_retry;
                    await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new CardApplyErrorPage(new CardApplyErrorPageViewModel(
                                            alertFailedMessage,
                                            null,
                                            alertFailedTitle,
                                            alertFailedRetry,
                                            alertFailedImage,
                                            DTO.TravelCard.NextPageMode.ToOverview,
                                            null))
                                            );
                }
                else
                {
                    // Any other outcome, including a null response, opens the transaction-failed
                    // error page. A null response has no message of its own, so it gets the
                    // generic unexpected message with the X12 suffix. Both error pages replace the
                    // navigation stack and lead to the overview.
                    var alertFailedMessage = validationResponse != null ? validationResponse.ErrorMessage : StringResources.error_message_unexpected + " (X12)";
                    var alertFailedImage = TravelCardResources.card_apply_alert_failed_image;
                    var alertFailedRetry = TravelCardResources.card_apply_retry;
                    await NavigationUtils.PushAndRemoveNavigationStack(currentPage,
                            new CardApplyErrorPage(new CardApplyErrorPageViewModel(
                                                    alertFailedMessage,
                                                    null,
                                                    TravelCardResources.transaction_failed,
                                                    alertFailedRetry,
                                                    alertFailedImage,
                                                    DTO.TravelCard.NextPageMode.ToOverview,
                                                    null))
                        );
                }
            }
            catch (Exception ex)
            {
                // An exception from validation or navigation is shown as a dialog. Control then
                // falls through to remove the waiting sign below.
                await ErrorUtils.ShowErrorDialog(currentPage, ex);
            }
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }
        /// <summary>
        /// The old card number may be null. It only decides which validation overload the click
        /// handler uses.
        /// </summary>
        public MoreDetailPageViewModel(string oldCardNumber) 
        {
            IsIndicatorRunning = true;
            _oldCardNumber = oldCardNumber;
            WebViewSource = TravelCardResources.card_apply_more_detail_page_url;
            _registerButtonClicked = new Command(OnRegisterButtonClicked);
        }
    }
}
