/*
 * Shows a list of informative items and, when one is tapped, loads its detail through the view
 * model and opens a page chosen by content type. A flag blocks overlapping taps while the fetch
 * and navigation are awaited. A full-screen waiting sign covers the work until the finally block
 * removes it.
 */
using BrasaRex.DTO.Prime;
using BrasaRex.Services;
using BrasaRex.Services.Prime;
using BrasaRex.ViewModels.Prime.InformativeFlow;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Prime.Component;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.InformativeFlow
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InformativeListPage : ContentPage
    {
        /// <summary>
        /// Also serves as the page's binding context.
        /// </summary>
        private readonly InformativeListPageViewModel _vm;
        /// <summary>
        /// Together with each item's content type, this decides which detail page a text item
        /// opens.
        /// </summary>
        private MenuType _menuType;
        /// <summary>
        /// True while a tap is being handled; any further taps are ignored until it is cleared.
        /// </summary>
        private bool _isCilck = false;

        public InformativeListPage(MenuType menuType, string menuName,ListInformative listInformative)
        {
            _vm = new InformativeListPageViewModel(menuName, listInformative);
            _menuType = menuType;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            // Set after InitializeComponent so that bindings declared in the XAML resolve against
            // the view model.
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void MenuOnTappedCommand(object sender, ItemTappedEventArgs e)
        {
            try
            {
                
                if (!_isCilck)
                {
                    _isCilck = true;
                    FullWaitingSign.ShowWaitingSign(this);
                    var informativeSelected = e.Item as InformativeItem;
                    if (informativeSelected != null)
                    {
                        var informativeDetail = await _vm.GetInformativeData(informativeSelected.PrivilegeId);

                        // A fetch error message or an empty PrivilegeNameTH both count as failure
                        // and replace the current page with the red error screen.
                        if (!string.IsNullOrEmpty(informativeDetail.ErrorMessage) || string.IsNullOrEmpty(informativeDetail.InformativeData.PrivilegeNameTH))
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new PrimeFinalScreen(Mode.RED, BrasaRex.Resources.PrimeResources.handle_error_title_prime,BrasaRex.Resources.PrimeResources.handle_error_message_prime, null, BrasaRex.Resources.PrimeResources.done,this), 1);
                        }
                        else if (_menuType == MenuType.PRIVILEGE_NEWS && informativeSelected.ContentType == ContentType.INFORMATIVE_TEXT)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewsDetailTextPage(informativeDetail));
                        }
                        else if (_menuType == MenuType.PRIVILEGE_FINANCIAL && informativeSelected.ContentType == ContentType.INFORMATIVE_TEXT)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new FinancialDetailPage(MenuType.PRIVILEGE_FINANCIAL,informativeDetail.InformativeData));
                        }
                        else if (informativeSelected.ContentType == ContentType.INFORMATIVE_URL)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new WebDetailPage(informativeDetail.InformativeData.UrlPath));

                        }
                        else if (informativeSelected.ContentType == ContentType.INFORMATIVE_PDF)
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new NewsPDFPage(informativeDetail.InformativeData));

                        }
                    }
                    // Cleared only after the awaited push finishes, so taps made during navigation
                    // are dropped.
                    _isCilck = false;
                }

            }
            catch (Exception)
            {
                // Also reset on failure, otherwise every later tap would be ignored.
                _isCilck = false;
                
            }
            finally
            {
                // Runs on every path, including taps skipped by the flag.
                FullWaitingSign.RemoveWaitingSign(this);
            }



        }
    }
}
