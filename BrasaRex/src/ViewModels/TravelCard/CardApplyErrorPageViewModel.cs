/*
 * Backs an error page shown during a card application. It holds the title, message, button text
 * and image the page binds to, plus a single command for its button. The constructor picks which
 * private handler that command runs from the NextPageMode argument, and falls back to the overview
 * handler when a needed argument is missing. Each handler except ToMainPage shows a waiting sign
 * on the current page, navigates, then removes the sign. The page, index and card number saved by
 * the constructor are read later by whichever handler it chose.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using System.Windows.Input;
using Xamarin.Forms;
using BrasaRex.DTO.TravelCard;
using BrasaRex.SAL;
using System.Linq;

namespace BrasaRex.ViewModels.TravelCard
{
    public class CardApplyErrorPageViewModel : ViewModelBase
    {
        // ========== Constructor ===========
        public CardApplyErrorPageViewModel(string message, Page nextPage = null, string title = null,
            string nextButtonText = null, string errorImage = null, NextPageMode nextPageMode = NextPageMode.ToNextPage,
            string cardNumber = null, int index = 1)
            :base(null)
        {
            // Title stays null unless given, while NextButtonText and ErrorImage keep their
            // initializer defaults (the retry text and the failed-alert image) when their
            // arguments are null.
            if (title != null) Title = title;
            Message = message;
            if (nextButtonText != null) NextButtonText = nextButtonText;
            // errorImage is read as an embedded resource name, not as a file path or URL.
            if (errorImage != null) ErrorImage = ImageSource.FromResource(errorImage);

            // This default stays in place when the mode's case below doesn't replace it. For
            // example, ToNextPage with a null nextPage or ToAccountDetail with a blank cardNumber
            // both leave the button going to the overview.
            _nextPageClicked = new Command(ToOverview);

            switch (nextPageMode)
            {
                case NextPageMode.ToNextPage:
                    if (nextPage != null)
                    {
                        _nextPage = nextPage;
                        _nextPageClicked = new Command(OnNextPageClicked);
                    }
                    break;
                case NextPageMode.ToMyAccount:
                    _nextPageClicked = new Command(ToMyAccount);
                    break;
                case NextPageMode.ToOverview:
                    _nextPageClicked = new Command(ToOverview);
                    break;
                case NextPageMode.ToAccountDetail:
                    if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(cardNumber))
                    {
                        _cardNumber = cardNumber;
                        _nextPageClicked = new Command(ToAccountDetail);
                    }
                    break;
                case NextPageMode.ToMainPage:
                    _nextPageClicked = new Command(ToMainPage);
                    break;
            }
            // Only OnNextPageClicked passes _index to PushAndRemoveNavigationStack; the other
            // handlers pass 1 or don't push at all.
            _index = index;
        }
        // ========== Field ===========
        private Page _nextPage;
        private int _index;
        private string _cardNumber;

        // ========== Property ==========
        private ICommand _nextPageClicked;

        public string Title { get; set; }

        public string Message { get; set; }
        public string NextButtonText { get; set; } = TravelCardResources.card_apply_retry;
        /// <summary>
        /// There is no setter, so the handler picked in the constructor stays bound for the life of
        /// the page.
        /// </summary>
        public ICommand NextPageClicked { get => _nextPageClicked; }

        public ImageSource ErrorImage { get; set; } = ImageSource.FromResource(TravelCardResources.card_apply_alert_failed_image);

        // ========== Method ===========
        private async void OnNextPageClicked()
        {
            // The waiting sign is removed after the push whether or not it threw, because the
            // catch only shows the error dialog and then falls through.
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            try
            {
                await NavigationUtils.PushAndRemoveNavigationStack(currentPage, _nextPage, _index);
            }
            catch(System.Exception error)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, error);
            }

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private async void ToMyAccount()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            // When IsNewOverviewGridPage is set, a fresh main page is pushed first, that flag is
            // cleared and IsCheckClearOtherPage is set, all before moving to the accounts page;
            // otherwise it goes straight there.
            if (PrinoMex.Current.IsNewOverviewGridPage)
            {
                _nextPage = NavigationUtils.CreateMainPage();
                await NavigationUtils.PushAndRemoveNavigationStack(currentPage, _nextPage, 1);
                PrinoMex.Current.IsNewOverviewGridPage = false;
                PrinoMex.Current.IsCheckClearOtherPage = true;
            }
            NavigationUtils.GoToMyAccountsPage(null);

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private void ToOverview()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            NavigationUtils.GoToOverviewPage();

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private async void ToAccountDetail()
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            // The full account list is fetched because the detail page receives both the list and
            // the single entry that matches _cardNumber.
            var accounts = await PrinoMex.Current.Connection.ListAccountByCustIDNew(false, null, null, false);
            if (accounts == null)
            {
                FullWaitingSign.RemoveWaitingSign(currentPage);
                return;
            }
            DTO.AccountEntity account = null;
            // A null response ends the action here; on a failed response the account stays null
            // and the call further down still reads accounts.Account.
            if(accounts != null && ! accounts.IsError())
            {
                // FirstOrDefault gives null when no AccNo equals _cardNumber, and that null is
                // passed on to the detail page.
                account = accounts.Account.Where(acc => acc.AccNo == _cardNumber).FirstOrDefault();
            }

            // This is the same main-page reset as in ToMyAccount, done before the detail page
            // opens.
            if (PrinoMex.Current.IsNewOverviewGridPage)
            {
                _nextPage = NavigationUtils.CreateMainPage();
                await NavigationUtils.PushAndRemoveNavigationStack(currentPage, _nextPage, 1);
                PrinoMex.Current.IsNewOverviewGridPage = false;
                PrinoMex.Current.IsCheckClearOtherPage = true;
            }
            NavigationUtils.GoToAccountDetailPage(accounts.Account, account, false);

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        private void ToMainPage()
        {
            // Unlike the other handlers, this one navigates without the waiting sign.
            NavigationUtils.GoToMainPage();
        }

    }
}
