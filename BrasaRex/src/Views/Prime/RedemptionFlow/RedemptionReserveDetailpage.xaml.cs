/*
 * Code-behind for a page that shows one privilege's detail and condition text in two tabbed web
 * views and lets the user reserve it, redeem a reservation or cancel one. The view model built
 * from the passed PrivilegeDetail drives the layout: its Reserved flag chooses between the reserve
 * button and the redeem grid, and its OutQuota value can disable reserving. Every handler shares
 * the _isCilck flag, so only one action runs at a time. The confirm dialog's command calls the
 * matching service through the view model and then replaces this page with a result page, a redeem
 * page or a fresh copy of itself.
 */
using BrasaRex.DTO.Prime;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Prime.MainPage;
using BrasaRex.ViewModels.Prime.RedemptionFlow;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.RedemptionFlow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedemptionReserveDetailpage : ContentPage
    {
        /// <summary>
        /// Built once from the privilege passed in; bound as the page's BindingContext and read by
        /// every handler.
        /// </summary>
        readonly RedeemDetailPageViewModel _vm;
        /// <summary>
        /// Supplies MenuId and MenuType, which are used to reload the privilege list and history
        /// after each action.
        /// </summary>
        readonly PrimeMenuItem _menuItem;
        /// <summary>
        /// Separate view model used only to fetch the privilege list and history that result pages
        /// link back to.
        /// </summary>
        readonly MainPageViewModel _mainPageViewModel = new MainPageViewModel();
        /// <summary>
        /// Set once the web view Navigating handlers are attached, so repeated OnAppearing calls do
        /// not subscribe them again.
        /// </summary>
        bool IsSet_Navigating;
        /// <summary>
        /// Shared busy flag: each handler returns early while it is true, so taps and link
        /// navigations cannot start overlapping actions.
        /// </summary>
        bool _isCilck;

        public RedemptionReserveDetailpage(PrimeMenuItem menuItem, PrivilegeDetail privilegeDetail)
        {
            this._vm = new RedeemDetailPageViewModel(privilegeDetail);
            this._menuItem = menuItem;
            // The navigation bar is hidden before InitializeComponent builds the XAML, and the
            // binding context is set once the controls exist.
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = this._vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetDetail();
            SetLayoutInitial();
            // OnAppearing runs every time the page is shown, so without this guard each return to
            // the page would add another subscription and the link prompt would fire once per
            // subscription.
            if (!this.IsSet_Navigating)
            {
                this.detailWebView.Navigating += webviewNavigating;
                this.conditionWebView.Navigating += webviewNavigating;
                this.IsSet_Navigating = true;
            }
        }

        private void SetLayoutInitial()
        {
            // Tab 1 shows the detail web view's stack and tab 2 the condition stack.
            PageTab.Tab2Layout = ConditionStack;
            PageTab.Tab2Label = PrimeResources.privilege_condition_tab;
            PageTab.Tab1Layout = DetailStack;
            PageTab.Tab1Label = PrimeResources.privilege_detail_tab;
            // The dialog's confirm action always routes to OnNextPageClicked, which decides
            // between redeem and reserve from _vm.Reserved.
            this.ConfirmDialog.NextPageCommand = new Command(OnNextPageClicked);
            // new Uri requires BannerImgPath to be an absolute URI and throws otherwise, which
            // would escape from OnAppearing.
            this.ConfirmDialog.HeaderImage = new Uri(_vm.BannerImgPath);
            this.ConfirmDialog.PrivilegeName = this._vm.PrivilegeName;

            // The default QuotaType means the privilege is still available; any other value
            // disables the button. Only OUT_QUOTA and REACHED change its text, so any other
            // non-default value keeps the text set in XAML.
            if (_vm.OutQuota != default(QuotaType))
            {
                this.ReserveButton.IsEnabled = false;

                if (_vm.OutQuota == QuotaType.OUT_QUOTA)
                {
                    this.ReserveButton.Text = PrimeResources.redemption_out_of_stock;
                }
                else if (_vm.OutQuota == QuotaType.REACHED)
                {
                    this.ReserveButton.Text = PrimeResources.privilege_used;
                }
            }
            else
            {
                this.ReserveButton.Text = PrimeResources.redemption_reserve_button;
            }

            // A reserved privilege shows the redeem grid and the regular confirm texts; otherwise
            // the reserve button and the reserve texts are shown.
            if (this._vm.Reserved)
            {
                this.RedeemButtonGrid.IsVisible = true;
                this.ConfirmDialog.ConfirmHead = PrimeResources.regular_confirm_head;
                this.ConfirmDialog.Remark = PrimeResources.regular_confirm_remark;

            }
            else
            {
                this.ReserveButton.IsVisible = true;
                this.ConfirmDialog.ConfirmHead = PrimeResources.reserve_confirm_head;
                this.ConfirmDialog.Remark = PrimeResources.reserve_confirm_remark;
            }
        }

        private void SetDetail()
        {
            try
            {
                // PrivilegeName and Detail are concatenated in unescaped, so any markup they hold
                // is rendered as HTML. The relative font URLs resolve against the BaseUrl set
                // below.
                string html = "<html><head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >" +
                    "<style type=\"text/css\">" +
                    "@font-face {font-family: DalviroCondensed;src: url('Fonts/DalviroCondensed.ttf')}" +
                    "@font-face {font-family: DalviroCondensedBold;src: url('Fonts/DalviroCondensedBold.ttf')}" +
                    "* {font-family: DalviroCondensed;}" +
                    "kb {font-family: DalviroCondensedBold;font-size: 17;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}" +
                    "k {font-family: DalviroCondensed;font-size: 13;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}" +
                    "</style></head>" +
                    "<body>" +
                    "<div style = \"margin: 28px 10px 0px 20px; word-wrap: break-word;\"><kb>" + this._vm.PrivilegeName + "</kb></div>" +
                    "<div style = \"margin: 16px 10px 0px 20px;\"><k>" + this._vm.Detail + "</k></div>" +
                    "</body></html>";
                // The base URL comes from the platform's IBaseUrl service, so 'Fonts/...' points
                // at fonts bundled with the app.
                detailWebView.Source = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = html
                };

                // Same template as the detail page, without word-wrap on the title, filled with
                // the Condition text.
                string html2 = "<html><head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >" +
                    "<style type=\"text/css\">" +
                    "@font-face {font-family: DalviroCondensed;src: url('Fonts/DalviroCondensed.ttf')}" +
                    "@font-face {font-family: DalviroCondensedBold;src: url('Fonts/DalviroCondensedBold.ttf')}" +
                    "* {font-family: DalviroCondensed;}" +
                    "kb {font-family: DalviroCondensedBold;font-size: 17;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}" +
                    "k {font-family: DalviroCondensed;font-size: 13;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}" +
                    "</style></head>" +
                    "<body>" +
                    "<div style = \"margin: 28px 10px 0px 20px;\"><kb>" + this._vm.PrivilegeName + "</kb></div>" +
                    "<div style = \"margin: 16px 10px 0px 20px;\"><k>" + this._vm.Condition + "</k></div>" +
                    "</body></html>";
                conditionWebView.Source = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = html2
                };
            }
            catch (Exception)
            {                
            }
            
        }

        private async void OnNextPageClicked()
        {
            // Captured before any await so that the error dialog has a page to show on, even after
            // this page has been replaced.
            var currentPage = NavigationUtils.GetCurrentPage();

            try
            {
                if (!_isCilck)
                {
                    _isCilck = true;
                    // The waiting sign is removed in finally on every path, including when
                    // _isCilck was already set and nothing ran.
                    FullWaitingSign.ShowWaitingSign(this);

                    ListPivilege previleges;

                    if (this._vm.Reserved)
                    {
                        var response = await _vm.ConfirmRedeemReserve();
                        // Redeeming counts as failed if either the nested ConfirmDetail or the
                        // outer response carries an error message. Failure leads to a red result
                        // screen whose next page is the refreshed privilege list; success opens
                        // RedeemPage with the confirm detail.
                        if (!string.IsNullOrEmpty(response.ConfirmDetail.ErrorMessage) || !string.IsNullOrEmpty(response.ErrorMessage))
                        {
                            previleges = await _mainPageViewModel.GetPrivilege(_menuItem.MenuId);
                            var histories = await _mainPageViewModel.GetHistory(_menuItem.MenuType);
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.redemption_unsuccessful, PrimeResources.unsuccessful_result, null, PrimeResources.done,
                                new PrimePrivilegeListPage(_menuItem, previleges, histories)), 2);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new RedeemPage(_menuItem, response.ConfirmDetail), 2);
                        }
                    }
                    else
                    {
                        var response = await _vm.ConfirmReservation();
                        // A null reservation response skips navigation entirely, leaving the user
                        // on this page with the flag cleared.
                        if (response != null)
                        {
                            // The list and history are fetched before branching because all three
                            // result screens link to the same refreshed privilege list.
                            previleges = await _mainPageViewModel.GetPrivilege(_menuItem.MenuId);
                            var histories = await _mainPageViewModel.GetHistory(_menuItem.MenuType);

                            // Checked in order: any error or an unsuccessful reserve gives red,
                            // then a successful reserve that hit its quota gives gray, and
                            // otherwise green.
                            if (!string.IsNullOrEmpty(response.ErrorMessage) || !response.ReserveResponse.IsSuccessReserve)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.redemption_reserve_unsuccessful, PrimeResources.unsuccessful_result, null, PrimeResources.done,
                                new PrimePrivilegeListPage(_menuItem, previleges, histories)), 2);
                            }
                            else if (response.ReserveResponse.OutQuota)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.GRAY, PrimeResources.redemption_reserve_fully, PrimeResources.redemption_reserve_fully_result, null, PrimeResources.done,
                                new PrimePrivilegeListPage(_menuItem, previleges, histories)), 2);
                            }
                            else
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.GREEN, PrimeResources.redemption_reserve_success, PrimeResources.redemption_reserve_successful_result, null, PrimeResources.done,
                                    new PrimePrivilegeListPage(_menuItem, previleges, histories)), 2);
                            }
                        }
                    }

                    _isCilck = false;
                }
            }
            catch (Exception ex)
            {
                _isCilck = false;
                // Unlike the cancel and link handlers, failures here are shown to the user on the
                // page captured at the start.
                await ErrorUtils.ShowErrorDialog(currentPage, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void OnReserveClicked(object sender, EventArgs e)
        {
            if (!_isCilck)
            {
                _isCilck = true;

                // Reserve and redeem open the same confirm dialog, and only while quota is
                // available. The flag is set and cleared within this synchronous call.
                if (_vm.OutQuota == default(QuotaType))
                {
                    this.ConfirmDialog.IsVisible = true;
                }

                _isCilck = false;
            }            
        }

        private void OnRedeemClicked(object sender, EventArgs e)
        {
            if (!_isCilck)
            {
                _isCilck = true;

                if (this._vm.OutQuota == default(QuotaType))
                {
                    this.ConfirmDialog.IsVisible = true;
                }

                _isCilck = false;
            }
        }

        private async void OnCancelClicked(object sender, EventArgs e)
        {
            try
            {
                if (!_isCilck)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    _isCilck = true;
                    // The waiting sign is already showing while this confirm alert is open.
                    var confirm = await DisplayAlert(
                    this._vm.PrivilegeName,
                    PrimeResources.redemption_cancel_reserve_popup,
                    PrimeResources.confirm_popup,
                    PrimeResources.cancel_popup);

                    if (confirm)
                    {
                        var response = await _vm.CancelReserve();

                        // Cancellation fails if either the nested PrivilegeDetailData or the outer
                        // response has an error message. On success the page is replaced by a new
                        // instance built from the returned detail, so its buttons reflect the
                        // updated reservation and quota state.
                        if (!string.IsNullOrEmpty(response.PrivilegeDetailData.ErrorMessage) || !string.IsNullOrEmpty(response.ErrorMessage))
                        {
                            var previleges = await _mainPageViewModel.GetPrivilege(_menuItem.MenuId);
                            var histories = await _mainPageViewModel.GetHistory(_menuItem.MenuType);
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.cancellation_unsuccessful, PrimeResources.handle_error_message_prime, null, PrimeResources.done,
                                new PrimePrivilegeListPage(_menuItem, previleges, histories)), 2);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new RedemptionReserveDetailpage(_menuItem, response), 2);
                        }
                    }

                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                _isCilck = false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }

        private async void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                var url = e.Url;
                // The URL is normalised by PrimeUtils and then compared with the links found in
                // the Detail and Condition text. Find returns null when no link matches, so item
                // stays empty unless the URL is one of the page's own links.
                url = PrimeUtils.GetUrlLink(url);
                List<string> detailUrlList = PrimeUtils.GetUrlLinkList(this._vm.Detail);
                List<string> conditionUrlList = PrimeUtils.GetUrlLinkList(this._vm.Condition);
                string item = string.Empty;
                if (detailUrlList.Count > 0)
                {
                    item = detailUrlList.Find(link => link == url);
                }

                if (conditionUrlList.Count > 0 && string.IsNullOrEmpty(item))
                {
                    item = conditionUrlList.Find(link => link == url);
                }

                // Only a URL that matches one of those links goes on to the prompt; any other URL
                // clears the flag and returns without cancelling the navigation.
                if (!string.IsNullOrEmpty(url) || !string.IsNullOrEmpty(item))
                {
                    if (url != item)
                    {
                        _isCilck = false;
                        return;
                    }

                    if (!_isCilck)
                    {
                        _isCilck = true;

                        // The HTML is reloaded in both web views before the alert appears.
                        SetDetail();
                        var confirm = await DisplayAlert(PrimeResources.webview_navigating_alert,
                            $"{url}", PrimeResources.confirm_popup, PrimeResources.cancel_popup);

                        if (confirm)
                        {
                            // The link opens in WebDetailPage only after the user confirms;
                            // cancelling leaves the user on this page.
                            await NavigationUtils.PushPageWithoutTabBar(this, new Component.WebDetailPage($"{url}"));
                        }

                        _isCilck = false;
                    }
                }
            }
            catch (Exception)
            {
                _isCilck = false;
            }
        }



    }
}
