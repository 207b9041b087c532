/*
 * Supplies two callbacks that a hosting page calls with itself and its controls.
 * ResultCreditCardPageCallback sets up a result page's flow controls from a user name, a
 * `ticketNo` value and a transaction outcome, and goes back to the overview on submit.
 * MutualFundTransactionHistoryMenuCallBack fills a sub-menu page with three transaction-history
 * choices and pushes a history list for the one picked. The menu callback runs its loading and
 * navigation on background tasks and sends control updates to the main thread.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Payment;
using BrasaRex.Views.Fund;
using BrasaRex.Views.Statement;
using BrasaRex.Resources;
using BrasaRex.Models;

namespace BrasaRex.Views.Overview
{
    public partial class AccountDetailPage : ContentPage
    {
        /// <summary>
        /// Result-page callback: OnLoadPage sets up the page's controls, and OnSubmitClick leaves
        /// the page.
        /// </summary>
        public class ResultCreditCardPageCallback : Loan.LoanManageAccount.ResultAppFromCallback
        {
            /// <summary>
            /// Value passed to the constructor; the parameterless constructor passes 0.
            /// </summary>
            int State;
            public ResultCreditCardPageCallback() : this(0)
            {

            }
            public ResultCreditCardPageCallback(int state)
            {
                State = state;
            }

            public void OnSubmitClick(Loan.LoanManageAccount.ResultAppFromPage page)
            {

                // The result page is taken off the navigation stack before going to the overview,
                // so it is not left behind in the stack.
                page.Navigation.RemovePage(page);
                NavigationUtils.GoToOverviewPage();

            }

            public void OnLoadPage(Loan.LoanManageAccount.ResultAppFromPage page, object result, string userName, string ticketNo, object customControl)
            {
                page.Saved = true;

                SyrorelFlowComplated SyrorelInformationFlaw = null;
                Grid GridComfirm = null;
                SyrorelFlowComplated SyrorelMainFlaw = null;
                Grid GridIcons = null;
                AbsoluteLayout GridContactTeam = null;

                // The hosting page passes its controls as a list in a fixed order: 0 information
                // flow, 1 confirm grid, 2 main flow, 3 icons grid, 4 contact-team layout.
                if (customControl != null && customControl is List<object> && (customControl as List<object>).Count > 0)
                {
                    List<object> custom = customControl as List<object>;
                    SyrorelInformationFlaw = custom[0] as SyrorelFlowComplated;
                    GridComfirm = custom[1] as Grid;
                    SyrorelMainFlaw = custom[2] as SyrorelFlowComplated;
                    GridIcons = custom[3] as Grid;
                    GridContactTeam = custom[4] as AbsoluteLayout;
                }
                // A blank or whitespace-only user name turns the app-form mode off on both flow
                // controls and shows the confirm and icon grids. Any other name turns the mode on,
                // hides those grids and shows the name on both flow controls.
                if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(userName))
                {
                    SyrorelInformationFlaw.IsFlowAppform = false;
                    SyrorelMainFlaw.IsFlowAppform = false;


                    GridComfirm.IsVisible = true;
                    GridIcons.IsVisible = true;
                }
                else
                {
                    SyrorelInformationFlaw.IsFlowAppform = true;
                    SyrorelMainFlaw.IsFlowAppform = true;


                    GridComfirm.IsVisible = false;
                    GridIcons.IsVisible = false;

                    SyrorelInformationFlaw.UsernameAppform = userName;
                    SyrorelMainFlaw.UsernameAppform = userName;
                }

                // This check runs after the user-name branch, so a blank `ticketNo` hides the
                // confirm and icon grids even when that branch showed them. It also hides the
                // contact-team layout.
                if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(ticketNo))
                {
                    SyrorelInformationFlaw.TicketAppform = ticketNo;
                    SyrorelMainFlaw.TicketAppform = ticketNo;
                }
                else
                {
                    GridComfirm.IsVisible = false;
                    GridIcons.IsVisible = false;
                    GridContactTeam.IsVisible = false;
                }

                // When the result reports an error, its message is copied to both flow controls as
                // their detail text.
                TransactionEntity txn = result as TransactionEntity;
                if (txn.IsError())
                {
                    SyrorelInformationFlaw.MessageDetail = txn.ErrorMessage;
                    SyrorelMainFlaw.MessageDetail = txn.ErrorMessage;
                }
            }
        }
    }

    /// <summary>
    /// Sub-menu callback for a fund account's transaction history: it lists subscription,
    /// redemption and switching, then opens the matching history list.
    /// </summary>
    public class MutualFundTransactionHistoryMenuCallBack : Common.ISubMenuPageCallBack
    {
        AccountEntity Account;


        /// <summary>
        /// Connection taken from PrinoMex.Current when the callback is created.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        public MutualFundTransactionHistoryMenuCallBack(AccountEntity account)
        {
            this.Account = account;
        }

        public override void OnLoadPage(ContentPage page, Views.Common.ProcessMode mode, bool isGotoTxn, object selectedObject, Label LblHeader, Custom.SyrorelBackNavigationBar NavBack, ListView ListMenu, BoxView SeparatorHeaderLine)
        {
            // The base handler runs first. Loading then goes to a background task, so this method
            // returns before the menu is filled.
            base.OnLoadPage(page, mode, isGotoTxn, selectedObject, LblHeader, NavBack, ListMenu, SeparatorHeaderLine);
            System.Threading.Tasks.Task.Run(async () => await LoadData(page, mode, isGotoTxn, selectedObject, LblHeader, NavBack, ListMenu, SeparatorHeaderLine));
        }

        public override async Task<Page> OnBackPage(ContentPage page)
        {
            // Pops the top page of the navigation stack and returns it.
            return await page.Navigation.PopAsync();
        }

        public override void OnSelectedItemMenu(ContentPage page, Common.SubMenuList SelectedItem)
        {
            base.OnSelectedItemMenu(page, SelectedItem);
            // Navigation for the chosen item is handed to a background task after the base handler
            // runs.
            System.Threading.Tasks.Task.Run(async () => await NextStateFlow(page, SelectedItem));
        }

        Task LoadData(ContentPage page, Views.Common.ProcessMode mode, bool isGotoTxn, object selectedObject, Label LblHeader, Custom.SyrorelBackNavigationBar NavBack, ListView ListMenu, BoxView SeparatorHeaderLine)
        {
            Custom.FullWaitingSign.ShowWaitingSign(page);

            // Menu IDs 1 to 3 set here are the values NextStateFlow maps to history flows, so the
            // two methods must stay in step.
            List<Common.SubMenuList> ItemsList = new List<Common.SubMenuList>();

            Common.SubMenuList tmpItem = new Common.SubMenuList();
            tmpItem.MenuID = 1;
            tmpItem.MenuText = MutualFundResources.transaction_history_menu_subscription;
            ItemsList.Add(tmpItem);

            tmpItem = new Common.SubMenuList();
            tmpItem.MenuID = 2;
            tmpItem.MenuText = MutualFundResources.transaction_history_menu_redemption;
            ItemsList.Add(tmpItem);

            tmpItem = new Common.SubMenuList();
            tmpItem.MenuID = 3;
            tmpItem.MenuText = MutualFundResources.transaction_history_menu_switching;
            ItemsList.Add(tmpItem);

            // This method runs on a Task.Run thread, so every control change is queued to the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // An AutomationId is set only when the control has none, so a value that was
                // already set is kept.
                if (LblHeader.AutomationId == string.Empty)
                {
                    LblHeader.AutomationId = "lbl_transhisttopic";
                }
                LblHeader.Text = MutualFundResources.transaction_history_page_header;
                SeparatorHeaderLine.Color = Color.Transparent;

                if (ListMenu.AutomationId == string.Empty)
                {
                    ListMenu.AutomationId = "btn_subscriphist";
                }
                ListMenu.ItemsSource = ItemsList;

                NavBack.Text = StringResources.button_back;
            });

            // Runs as soon as the main-thread block is queued, without waiting for it to run.
            Custom.FullWaitingSign.RemoveWaitingSign(page);

            return Task.FromResult(false);
        }
        Task NextStateFlow(ContentPage page, Common.SubMenuList SelectedItem)
        {
            try
            {
                // BuyFund is the starting value, so an ID other than 1 to 3 (for example 4) opens
                // subscription history.
                var FlaowTrans = Common.HistoryFlow.BuyFund;

                if (SelectedItem.MenuID == 1)
                {
                    FlaowTrans = Common.HistoryFlow.BuyFund;
                }
                else if (SelectedItem.MenuID == 2)
                {
                    FlaowTrans = Common.HistoryFlow.SellFund;
                }
                else if (SelectedItem.MenuID == 3)
                {
                    FlaowTrans = Common.HistoryFlow.SwitchFund;
                }

                // The page is pushed on the main thread with the chosen flow and this callback's
                // account.
                Device.BeginInvokeOnMainThread(async () => await page.PushPageWithoutTabBar(new History.HistoryListPage(FlaowTrans, Account, false, true)));
            }
            catch (Exception)
            {
                // If building the flow throws, the waiting sign is removed so the page is not left
                // blocked.
                Custom.FullWaitingSign.RemoveWaitingSign(page);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Takes the given page off its navigation stack without animating a pop.
        /// </summary>
        void RemoveCurrnetPage(ContentPage page)
        {
            page.Navigation.RemovePage(page);
        }
    }

}
