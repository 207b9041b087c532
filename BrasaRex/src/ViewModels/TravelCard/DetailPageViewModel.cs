/*
 * Backs the travel card application detail screen with a five-image carousel, a web view address,
 * an activity indicator and two commands. The read-more command pushes a details page that carries
 * the old card number. The register command validates the customer through the connection, passing
 * the old card number only when it is not blank. On success it opens the fact sheet; a timeout
 * code stops quietly, and any other failure replaces the navigation stack with an error page whose
 * button goes to the overview. Both commands show a full-screen waiting sign on the current page
 * while they work.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TravelCard;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard
{
    public class DetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// A blank oldCardNumber means a first application; otherwise it is passed on so the
        /// service can validate against the old card.
        /// </summary>
        public DetailPageViewModel(string oldCardNumber)
            :base(null)
        {
            // Both commands read this value: read-more passes it to MoreDetailPage, and register
            // uses it to choose the ValidateCustomerInfo overload.
            this._oldCardNumber = oldCardNumber;

            // The carousel holds five images in this order.
            var imageSources = new ObservableCollection<ImageSource>();

            imageSources.Add(ImageSource.FromResource(TravelCardResources.card_apply_carousel_1));
            imageSources.Add(ImageSource.FromResource(TravelCardResources.card_apply_carousel_2));
            imageSources.Add(ImageSource.FromResource(TravelCardResources.card_apply_carousel_3));
            imageSources.Add(ImageSource.FromResource(TravelCardResources.card_apply_carousel_4));
            imageSources.Add(ImageSource.FromResource(TravelCardResources.card_apply_carousel_5));

            // ImageSources is a plain auto-property with no change notification, so a binding
            // would not see a collection assigned later. Adding items to the collection does
            // notify, because it is an ObservableCollection.
            this.ImageSources = imageSources;

            // The setter raises PropertyChanged, so a bound web view sees the resource URL even if
            // it is reassigned later.
            this.WebViewSource = TravelCardResources.card_apply_detail_page_url;

            // The indicator starts running; it is not stopped in this class.
            this.IsIndicatorRunning = true;

            // The commands are created once here and exposed through getter-only properties, so
            // bindings always get the same instances.
            _moreDetailClicked = new Command(OnMoreDetailClicked);
            _registerButtonClicked = new Command(OnRegisterButtonClicked);

            
        }

        private string _oldCardNumber;
        public ObservableCollection<ImageSource> ImageSources { get; set; }

        private string _webViewSource;
        public string WebViewSource
        {
            get
            {
                return _webViewSource;
            }
            set
            {
                _webViewSource = value;
                OnPropertyChanged(nameof(WebViewSource));
            }
        }

        // ================= IsIndicatorRunning ===================
        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        // ================= ReadMoreButton ====================
        private ICommand _moreDetailClicked;
        public ICommand MoreDetailClicked { get => _moreDetailClicked; }

        private async void OnMoreDetailClicked(object s)
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            // The page is looked up again here instead of reusing currentPage.
            await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(),
                                                        new MoreDetailPage(_oldCardNumber)
                                                        );
            // The sign is removed from the page captured before the push, not from the
            // MoreDetailPage now on top. There is no try here, so a failed push skips this
            // removal.
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        // ================= ButtonClicked ==================
        private ICommand _registerButtonClicked;
        public ICommand RegisterButtonClicked { get => _registerButtonClicked; }

        private async void OnRegisterButtonClicked()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            try
            {
                DTO.TravelCard.ValidateCustomerInfoEntity customerInfo;
                // A blank old card number chooses the overload without a card number.
                if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(_oldCardNumber))
                {
                    customerInfo = await PrinoMex.Current.Connection.ValidateCustomerInfo();
                }
                else
                {
                    customerInfo = await PrinoMex.Current.Connection.ValidateCustomerInfo(_oldCardNumber);
                }
                

                // Success opens the fact sheet; each failure case below replaces the stack with an
                // error page instead.
                if(customerInfo != null && !customerInfo.IsError())
                {
                    // The fact sheet is pushed on top of this page rather than replacing the
                    // stack, so going back returns here.
                    await NavigationUtils.PushPageWithoutTabBar(
                        currentPage,
                        new CardApplyFactSheet(customerInfo)
                        );
                }
                else if(customerInfo?.ErrorCode == "X03") 
                {
                    //OnTimeout
                    FullWaitingSign.RemoveWaitingSign(currentPage);
                    // This return skips the removal at the end of the method, which is why the
                    // sign is removed just above it.
                    return;
                }
                else if(customerInfo != null && customerInfo.ErrorCode == "M0529")
                {
                    // The M0529 branch uses the service's own message with the failed title and
                    // the exclamation image. The generic branch below uses the transaction-failed
                    // title and the failed image. Both branches use the retry button text and the
                    // overview action.
                    string title = TravelCardResources.card_apply_alert_failed_title;
                    string message = customerInfo.ErrorMessage;
                    string errorImage = TravelCardResources.card_apply_alert_exclamation_image;
                    string nextButtonText = TravelCardResources.card_apply_retry;
                    CardApplyErrorPage error = new CardApplyErrorPage(new CardApplyErrorPageViewModel(
                        message, null, title, nextButtonText, errorImage, DTO.TravelCard.NextPageMode.ToOverview));
                    // With ToOverview as the mode, the error page's button opens the overview
                    // page; the null nextPage argument is not used.
                    await NavigationUtils.PushAndRemoveNavigationStack(
                        currentPage,
                        error,
                        1
                        );
                }
                else
                {
                    // A null response has no message, so the generic unexpected error text with
                    // the "(X12)" tag is shown.
                    string message = customerInfo != null ? customerInfo.ErrorMessage : StringResources.error_message_unexpected +" (X12)";
                    // Example: a non-null response with code E1 takes its own ErrorMessage. A null
                    // response, which can reach here because null never matches X03 or M0529, gets
                    // the unexpected-error text plus " (X12)".
                    string errorImage = TravelCardResources.card_apply_alert_failed_image;
                    string nextButtonText = TravelCardResources.card_apply_retry;
                    CardApplyErrorPage error = new CardApplyErrorPage(new CardApplyErrorPageViewModel(
                        message, null, TravelCardResources.transaction_failed, nextButtonText, errorImage, DTO.TravelCard.NextPageMode.ToOverview));
                    await NavigationUtils.PushAndRemoveNavigationStack(
                        currentPage,
                        error,
                        1
                        );
                }
            }
            catch(System.Exception error)
            {
                // This catches failures from validation, page construction and navigation. The
                // dialog appears on the page captured at the start, and the waiting sign is
                // removed afterward.
                await ErrorUtils.ShowErrorDialog(currentPage, error);
            }

            // Reached after success, after either error-page branch and after the catch.
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }
    }
}
