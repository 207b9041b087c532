/*
 * Shows a four-entry identity-provider menu and routes each selection to the matching page. The
 * constructor binds the page to itself and builds the menu list. Selecting Pending or DStatement
 * shows a full-screen waiting sign and asks the server connection whether the section may be
 * opened, then pushes a list page, shows an alert or swaps in another page. Completed and Rejected
 * push the request list directly. The shared NDIDPDPAHelper.NDIDFlow value set during selection is
 * read again by the cancel handler to choose how the page is left.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPMenuPage : ContentPage
    {
        public List<MenuItem> MenuItems { get; set; }
        public string PendingCount { get; set; }

        public IDPMenuPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML bind to MenuItems and PendingCount without
            // a separate view model.
            BindingContext = this;
            UpdateDisplay();
        }

        private void UpdateDisplay()
        {
            // List order is display order, and each entry carries the IDPMenuType value that
            // ListView_ItemSelected switches on.
            MenuItems = new List<MenuItem>()
            {
                new MenuItem()
                {
                    MenuType = IDPMenuType.Pending,
                    Text = BrasaRex.Resources.NDIDResources.idp_menu_item_pending
                },
                new MenuItem()
                {
                    MenuType = IDPMenuType.DStatement,
                    Text = BrasaRex.Resources.NDIDResources.idp_menu_item_dstatement
                },
                new MenuItem()
                {
                    MenuType = IDPMenuType.Completed,
                    Text = BrasaRex.Resources.NDIDResources.idp_menu_item_success
                },
                new MenuItem()
                {
                    MenuType = IDPMenuType.Rejected,
                    Text = BrasaRex.Resources.NDIDResources.idp_menu_item_expired
                }
            };
            // MenuItems is a plain auto-property and BindingContext was already set before this
            // runs, so bindings would keep the earlier null without this notification.
            OnPropertyChanged(nameof(MenuItems));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including a return from any page pushed by this menu.
            NDIDUtils.SetLanguage();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs eventArgs)
        {
            var s = sender as ListView;
            var selectedItem = eventArgs.SelectedItem as MenuItem;
            // Clearing the selection at the end of this handler raises ItemSelected again with a
            // null item, and this check makes that second call do nothing.
            if(selectedItem != null)
            {
                switch (selectedItem.MenuType)
                {
                    case IDPMenuType.Pending:
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            
                            // The handler returns before this queued work runs, so the selection
                            // is cleared immediately while the server check is still pending.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                var result = await PrinoMex.Current.Connection.CheckApproveIDPMenu();
                                if (!result.IsError())
                                {
                                    // True opens the pending request list. False shows the uplift
                                    // notice and replaces this page with the suggestion page, so
                                    // Back does not return to the menu.
                                    if (result.Result == true)
                                    {
                                        NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.IDP;
                                    
                                        // The waiting sign is removed only after the push
                                        // completes, which keeps the menu blocked during
                                        // navigation.
                                        await NavigationUtils.PushPageWithoutTabBar(this, new IDPRequestListPage(selectedItem.MenuType));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                                    else if (result.Result == false)
                                    {
                                        await DisplayAlert(BrasaRex.Resources.NDIDResources.idp_uplift_popup_title,
                                            BrasaRex.Resources.NDIDResources.idp_uplift_popup_message,
                                            BrasaRex.Resources.NDIDResources.button_ok);
                                        
                                        // Push new page and pop current page from nav stack
                                        await NavigationUtils.PushAndRemoveCurrentPage(this, new IDPUpliftSuggestionPage());
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                                }
                                else
                                {
                                    await DisplayAlert("", result.ErrorMessage , BrasaRex.Resources.NDIDResources.button_ok);
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }                                                                
                            });
                            break;
                        }
                    case IDPMenuType.DStatement:
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                var result = await PrinoMex.Current.Connection.CheckDStatementMenu("pending", -1, -1);
                                if (!result.IsError())
                                {
                                    NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.Statement;
                                    // The check's Result is handed to the statement list page, and
                                    // the flow is marked Statement so that Cancel_Clicked can
                                    // later tell this path apart.
                                    await NavigationUtils.PushPageWithoutTabBar(this, new DStatement.DStatementListPage(result.Result));
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                                else
                                {
                                    // Error code M0612 opens the unsuccess page, which receives
                                    // the whole failed result. Any other error only shows its
                                    // message and stays on the menu.
                                    if(result.ErrorCode == "M0612")
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(result), 1);
                                    }
                                    else
                                    {
                                        await base.DisplayAlert("",
                                        result.ErrorMessage,
                                        BrasaRex.Resources.NDIDResources.button_ok);
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    }
                                }
                            });
                            break;
                        }
                    case IDPMenuType.Completed:
                    case IDPMenuType.Rejected:
                        {
                            // These entries need no server check, so no waiting sign is shown
                            // before navigating.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new IDPRequestListPage(selectedItem.MenuType));
                            });
                            break;
                        }
                }
            }
            
            // Resetting the selection lets the same row be tapped again.
            s.SelectedItem = null;
        }        

        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            // When IDPUtils.IsFromMenu is false, the language set in OnAppearing is reset before
            // leaving.
            if (!IDPUtils.IsFromMenu)
            {
                NDIDUtils.ResetLanguage(this);
            }
        
            // When the page was not opened from the menu and the flow is Statement, the navigation
            // stack is rebuilt with a new main page. Every other case simply pops this page.
            if (!IDPUtils.IsFromMenu && NDIDPDPAHelper.NDIDFlow == NDIDPDPAHelper.NDIDFlowName.Statement)
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage());
                FullWaitingSign.RemoveWaitingSign(this);
            }
            else
            {
                await Navigation.PopAsync();
            }
            // The sign is also cleared here so that the PopAsync branch does not leave it shown.
            FullWaitingSign.RemoveWaitingSign(this);
            
        }

        /// <summary>
        /// Inside this page, this nested type takes precedence over Xamarin.Forms.MenuItem, so
        /// every MenuItem reference here means this class.
        /// </summary>
        public class MenuItem
        {
            public IDPMenuType MenuType { get; set; }
            public string Text { get; set; }
        }
    }

}
