/*
 * Drives a generic error page with a message, an optional title and image, and one button. The
 * button's command is chosen in the constructor from a NextPage mode. Each command resolves the
 * current page through NavigationUtils, and all but ToMainPage wrap their navigation in
 * FullWaitingSign show and remove calls. Most commands first reset the language through JHWUtils.
 * Title, Message, NextButtonText and ErrorImage raise no change notifications, so they only take
 * effect when set before the view reads them.
 */
using System;
using System.Windows.Input;
using BrasaRex.ViewModels.Base;
using BrasaRex.DTO;
using BrasaRex.Services;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using System.Linq;
using BrasaRex.SAL;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.Views.OpenAccOnline.DebitcardDetail;
using BrasaRex.Views.OpenAccOnline.CloseAccount;
using BrasaRex.DTO.OpenAccOnline;

namespace BrasaRex.ViewModels.OpenAccOnline
{
    public class JHWErrorPageViewModel : ViewModelBase
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public ICommand NextPageClicked { get => _nextPageClicked; }
        /// <summary>
        /// Defaults to the retry text. The constructor replaces it only when a non-null
        /// nextButtonText is passed.
        /// </summary>
        public string NextButtonText { get; set; } = Resources.ZENDEREXResources.card_apply_retry;
        ImageSource _errorImage = ImageSource.FromResource(Resources.ZENDEREXResources.card_apply_alert_failed_image);
        public ImageSource ErrorImage
        {
            get { return this._errorImage; }
            set { this._errorImage = value; }
        }

        Page _nextPage;
        int _index;
        string _cardNumber;
        ICommand _nextPageClicked;

        /// <summary>
        /// errorImage: <Application_Name>.<Path>+<.png>
        /// </summary>
        public JHWErrorPageViewModel(
            string message
            , Page nextPage = null
            , string title = null
            , string nextButtonText = null
            , string errorImage = null
            , NextPage nextPageMode = NextPage.ToNextPage
            , string cardNumber = null
            , int index = 1
            )
            : base(null)
        {
            if (title != null) { this.Title = title; }
            this.Message = message;
            if (nextButtonText != null) { this.NextButtonText = nextButtonText; }
            if (errorImage != null) { this.ErrorImage = ImageSource.FromResource(errorImage); }

            // This is the fallback command. In ToNextPage mode with a null nextPage it is kept, so
            // the button goes to the overview instead of a next page.
            this._nextPageClicked = new Command(ToOverview);
            switch (nextPageMode)
            {
                case NextPage.ToNextPage:
                    if (nextPage != null)
                    {
                        this._nextPage = nextPage;
                        this._nextPageClicked = new Command(OnNextPageClicked);
                    }
                    break;

                case NextPage.ToMyAccount:
                    this._nextPageClicked = new Command(ToMyAccount);
                    break;

                case NextPage.ToOverview:
                    this._nextPageClicked = new Command(ToOverview);
                    break;

                case NextPage.ToAccountDetail:
                    this._cardNumber = cardNumber;
                    this._nextPageClicked = new Command(ToAccountDetail);
                    break;

                case NextPage.ToMainPage:
                    this._nextPageClicked = new Command(ToMainPage);
                    break;

                case NextPage.ToCloseAccount:
                    this._nextPageClicked = new Command(ToCloseAccount);
                    break;

                case NextPage.ToCardDetail:
                    this._nextPageClicked = new Command(ToCardDetail);
                    break;
            }
            // The index is read only by OnNextPageClicked. The other commands pass fixed arguments
            // to NavigationUtils.
            this._index = index;
        }

        /// <summary>
        /// Bound as the button command only in ToNextPage mode with a non-null nextPage.
        /// </summary>
        async void OnNextPageClicked()
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            // Navigation errors are shown in a dialog instead of escaping this async void handler,
            // so the waiting sign below is still removed.
            try
            {
                await NavigationUtils.PushAndRemoveNavigationStack(currentPage, this._nextPage, this._index);
            }
            catch (Exception e)
            {
                await ErrorUtils.ShowErrorDialog(currentPage, e);
            }

            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        void ToMyAccount()
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            JHWUtils.ResetLanguage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            // Unlike ToOverview, this passes explicit arguments to GoToOverviewPage and resets the
            // language before showing the waiting sign.
            NavigationUtils.GoToOverviewPage(1, false);
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        void ToOverview()
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            JHWUtils.ResetLanguage();
            NavigationUtils.GoToOverviewPage();
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }

        async void ToAccountDetail()
        {
            JHWUtils.ResetLanguage();
            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetCurrentPage());
            var resultList = await PrinoMex.Current.Connection.ListAccountByCustIDNew();
            AccountEntity debitcardAcc = null;
            if (resultList != null && !resultList.IsError())
            {
                // FirstOrDefault yields null when no DSaving account exists. The full list and
                // that account, possibly null, are both passed to the detail page.
                debitcardAcc = resultList.Account.Where(acc => (acc.AccType == AccountType.DSaving)).FirstOrDefault();
            }
            // resultList.Account is read even when the lookup returned an error; with no result
            // at all the sign is removed and the page stays.
            if (resultList == null)
            {
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetCurrentPage());
                return;
            }
            NavigationUtils.GoToAccountDetailPage(resultList.Account, debitcardAcc);
            // The current page is looked up again after navigation, so the sign is removed from
            // whichever page is current at that moment.
            FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetCurrentPage());
        }

        /// <summary>
        /// go to CloseAccountWaitingPage
        /// </summary>
        async void ToCloseAccount()
        {
            FullWaitingSign.ShowWaitingSign(NavigationUtils.GetCurrentPage());
            var resultList = await PrinoMex.Current.Connection.ListAccountByCustIDNew();
            AccountEntity debitcardAcc = null;
            if (resultList != null && !resultList.IsError())
            {
                debitcardAcc = resultList.Account.Where(acc => (acc.AccType == AccountType.DSaving)).FirstOrDefault();
            }
            // No null or error check gates this push. When the lookup fails or finds no DSaving
            // account, the waiting page still opens with a null account. The language is not reset
            // in this command.
            await NavigationUtils.PushAndRemoveNavigationStack(NavigationUtils.GetCurrentPage(), new JHWCloseAccountWaitingPage(debitcardAcc), 1);
            FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetCurrentPage());
        }

        void ToMainPage()
        {
            JHWUtils.ResetLanguage();
            // No waiting sign is shown for this navigation.
            NavigationUtils.GoToMainPage();
        }

        async void ToCardDetail()
        {
            var currentPage = NavigationUtils.GetCurrentPage();
            JHWUtils.ResetLanguage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            // The sign is removed from the page captured before the push, not from the newly
            // pushed detail page.
            await NavigationUtils.PushAndRemoveNavigationStack(currentPage, new DCardDetailPage(false), 1);
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }
    }
}
