/*
 * Shows one privilege's details and conditions as generated HTML in two web views under a tab
 * control, and drives its redemption. The constructor builds the view model. Each OnAppearing
 * rebuilds the HTML, sets the tabs, the confirm dialog and the redeem button state, and hooks the
 * web views' Navigating event once. OnRedeemClicked opens the dialog, whose command runs
 * OnNextPageClicked. That method confirms the redemption and replaces the stack with a result
 * page. The _isCilck flag is shared by the redeem, confirm and link handlers so that a second tap
 * is ignored while one of them is running.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.Prime.MainPage;
using BrasaRex.ViewModels.Prime.RedemptionFlow;
using BrasaRex.Views.Prime.Component;
using BrasaRex.DTO.Prime;
using BrasaRex.ViewModels.Prime.PackageFlow;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.RedemptionFlow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedemptionDetailpage : ContentPage
    {
        /// <summary>
        /// Built from the PrivilegeDetail and read for the name, detail, condition, banner image
        /// and quota state.
        /// </summary>
        private readonly RedeemDetailPageViewModel _vm;
        /// <summary>
        /// Used only after a failed or out-of-quota confirmation, to reload the privilege list and
        /// history for the page shown behind the result screen.
        /// </summary>
        private readonly MainPageViewModel _mainPageViewModel = new MainPageViewModel();
        private readonly PrimeMenuItem _menuItem;
        /// <summary>
        /// OnAppearing runs every time the page shows again, so this keeps webviewNavigating from
        /// being attached more than once and firing its alert repeatedly.
        /// </summary>
        bool IsSet_Navigating = false;
        /// <summary>
        /// Set while a redeem, confirm or link action is in progress; each handler returns early
        /// while it is true.
        /// </summary>
        bool _isCilck;

        public RedemptionDetailpage(PrimeMenuItem menuItem, PrivilegeDetail privilegeDetail)
        {
            _vm = new RedeemDetailPageViewModel(privilegeDetail);
            _menuItem = menuItem;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Assigned after InitializeComponent, so the XAML bindings resolve against _vm.
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetDetail();
            SetLayoutInitial();
            if (!IsSet_Navigating)
            {
                detailWebView.Navigating += webviewNavigating;
                conditionWebView.Navigating += webviewNavigating;
                IsSet_Navigating = true;
            }
        }

        private void SetLayoutInitial()
        {
            PageTab.Tab2Layout = ConditionStack;
            PageTab.Tab2Label = PrimeResources.privilege_condition_tab;

            PageTab.Tab1Layout = DetailStack;
            PageTab.Tab1Label = PrimeResources.privilege_detail_tab;

            ConfirmDialog.NextPageCommand = new Command(OnNextPageClicked);
            // The Uri constructor throws on a null or relative string, so BannerImgPath must be an
            // absolute URI.
            ConfirmDialog.HeaderImage = new Uri(_vm.BannerImgPath);
            ConfirmDialog.ConfirmHead = PrimeResources.regular_confirm_head;
            ConfirmDialog.PrivilegeName = _vm.PrivilegeName;
            ConfirmDialog.Remark = PrimeResources.regular_confirm_remark;

            // AVAILABLE enables the button with the redeem label. OUT_QUOTA and REACHED disable it
            // with their own labels. Any other non-available value disables it and keeps its
            // current text.
            if (_vm.OutQuota != QuotaType.AVAILABLE)
            {
                DoneButton.IsEnabled = false;
                if (_vm.OutQuota == QuotaType.OUT_QUOTA)
                {
                    DoneButton.Text = PrimeResources.redemption_out_of_stock;
                }
                else if (_vm.OutQuota == QuotaType.REACHED)
                {
                    DoneButton.Text = PrimeResources.privilege_used;
                }
            }
            else
            {
                DoneButton.Text = PrimeResources.redemption_redeem_button;
            }

            // Visible in every quota state; only its enabled state and text vary.
            DoneButton.IsVisible = true;
        }

        void SetDetail()
        {
            try
            {
                // Inserts the name and detail as raw markup inside the kb and k tags styled above.
                // Links in Detail therefore become tappable and reach webviewNavigating.
                var basehtml = "<html><head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" ><style type=\"text/css\">@font-face {font-family: DalviroCondensed;src: url('Fonts/DalviroCondensed.ttf')}@font-face {font-family: DalviroCondensedBold;src: url('Fonts/DalviroCondensedBold.ttf')}* {font-family: DalviroCondensed;}kb {font-family: DalviroCondensedBold;font-size: 17;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}k {font-family: DalviroCondensed;font-size: 13;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}</style></head><body><div style = \"margin: 28px 10px 0px 20px; word-wrap: break-word;\"><kb>" +
                                _vm.PrivilegeName + "</kb></div><div style = \"margin: 16px 10px 0px 20px;\"><k>" +
                                _vm.Detail + "</k></div></body></html>";
                // The platform IBaseUrl service supplies the base URL, so the relative font paths
                // in the style block resolve.
                detailWebView.Source = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = basehtml
                };

                // Same template with Condition as the body, except the heading div has no
                // word-wrap style.
                var basehtmlCondition = "<html><head><meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" ><style type=\"text/css\">@font-face {font-family: DalviroCondensed;src: url('Fonts/DalviroCondensed.ttf')}@font-face {font-family: DalviroCondensedBold;src: url('Fonts/DalviroCondensedBold.ttf')}* {font-family: DalviroCondensed;}kb {font-family: DalviroCondensedBold;font-size: 17;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}k {font-family: DalviroCondensed;font-size: 13;color:rgb(83, 86, 90);margin: 0px 0px 0px 0px;}</style></head><body><div style = \"margin: 28px 10px 0px 20px;\"><kb>" +
                                        _vm.PrivilegeName + "</kb></div><div style = \"margin: 16px 10px 0px 20px;\"><k>" +
                                        _vm.Condition + "</k></div></body></html>";
                conditionWebView.Source = new HtmlWebViewSource
                {
                    BaseUrl = DependencyService.Get<IBaseUrl>().Get(),
                    Html = basehtmlCondition
                };
            }
            catch (Exception)
            {
            }
        }

        private async void OnNextPageClicked()
        {
            // Read before the try, so the error dialog still has a page to show on.
            var currentPage = NavigationUtils.GetCurrentPage();
            try
            {
                if (_isCilck) return;
                _isCilck = true;
                // Removed in the finally block, which also runs after the early return above.
                FullWaitingSign.ShowWaitingSign(this);
                var resp = await _vm.ConfirmRedemption();

                // Errors are checked before OutQuota, so a response that carries an error message
                // or IsRedemptionSuccess false shows the red screen even if OutQuota is also set.
                if (!string.IsNullOrEmpty(resp.ConfirmDetail.ErrorMessage) ||
                    !string.IsNullOrEmpty(resp.ErrorMessage) || resp.ConfirmDetail.IsRedemptionSuccess == false)
                {
                    // Fresh privilege and history data are fetched so the list page behind the
                    // final screen is current.
                    var privilege = await _mainPageViewModel.GetPrivilege(_menuItem.MenuId);
                    var history = await _mainPageViewModel.GetHistory(_menuItem.MenuType);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, PrimeResources.redemption_unsuccessful, PrimeResources.unsuccessful_result,
                        null, PrimeResources.done, new PrimePrivilegeListPage(_menuItem, privilege,history)), 2);
                }else if (resp.ConfirmDetail.OutQuota)
                {
                    var privilege = await _mainPageViewModel.GetPrivilege(_menuItem.MenuId);
                    var history = await _mainPageViewModel.GetHistory(_menuItem.MenuType);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.GRAY, PrimeResources.redemption_fully, PrimeResources.redemption_fully_result,
                        null,PrimeResources.done, new PrimePrivilegeListPage(_menuItem,privilege,history)),2);
                }
                else
                {
                    // Success: the confirmed detail goes on to RedeemPage.
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new RedeemPage(_menuItem, resp.ConfirmDetail), 2);
                }

                this._isCilck = false;
            }
            catch (Exception exception)
            {
                // Cleared on failure too, so the user can retry after the error dialog.
                _isCilck = false;
                await ErrorUtils.ShowErrorDialog(currentPage, exception);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Clicking only opens the confirm dialog, and only when the quota is AVAILABLE. The flag
        /// is set and cleared synchronously, so it blocks only while another handler holds it.
        /// </summary>
        void OnRedeemClicked(object sender, EventArgs e)
        {
            if (_isCilck) return;
            _isCilck = true;

            if (_vm.OutQuota == QuotaType.AVAILABLE)
            {
                ConfirmDialog.IsVisible = true;
            }
            _isCilck = false;
        }

        /// <summary>
        /// Runs for every navigation in either web view. The URL is normalized with
        /// PrimeUtils.GetUrlLink and compared exactly against the links extracted from Detail, then
        /// from Condition. A match asks the user before opening WebDetailPage.
        /// </summary>
        async void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            try
            {
                var UrlLink = e.Url;
                UrlLink = PrimeUtils.GetUrlLink(UrlLink);
                var Links = PrimeUtils.GetUrlLinkList(_vm.Detail);
                var linksCondition = PrimeUtils.GetUrlLinkList(_vm.Condition);
                var urlIndex = string.Empty;
                if (Links.Count > 0)
                {
                    // List.Find returns null when nothing matches, which the IsNullOrEmpty checks
                    // below treat the same as empty.
                    urlIndex = Links.Find(item => item == UrlLink);
                }

                // Condition links are searched only when Detail gave no match.
                if (linksCondition.Count > 0 && string.IsNullOrEmpty(urlIndex))
                {
                    urlIndex = linksCondition.Find(item => item == UrlLink);
                }

                if (!string.IsNullOrEmpty(UrlLink) && !string.IsNullOrEmpty(urlIndex) &&
                    UrlLink == urlIndex)
                {
                    // Another action is in progress, so this tap is ignored.
                    if (_isCilck) return;

                    _isCilck = true;
                    // Reassigns both web views' sources to the generated HTML while the alert is
                    // shown.
                    SetDetail();
                    var result = await DisplayAlert(PrimeResources.webview_navigating_alert, UrlLink,
                        PrimeResources.confirm_popup, PrimeResources.cancel_popup);
                    {
                        if (result)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new WebDetailPage(UrlLink.ToString()));
                        }
                    }
                    _isCilck = false;
                }
                else if (!string.IsNullOrEmpty(UrlLink) || !string.IsNullOrEmpty(urlIndex))
                {
                    // Any other navigation with a URL only clears the flag.
                    _isCilck = false;
                }
            }
            catch (Exception)
            {
                // Errors are swallowed and the flag is cleared, so later taps still work.
                _isCilck = false;
            }
        }
    }
}
