/*
 * Builds a two-entry SMS banking submenu (apply and cancel) and sends the chosen entry to a
 * terms-and-conditions page that carries the matching flow. OnLoadPage shows a waiting sign,
 * builds the menu items on a background task, then switches to the main thread to set the header,
 * hide the separator, bind the list and remove the sign. OnSelectedItemMenu maps the menu ID to an
 * SmsBankingFlow value and opens the terms page. OnBackPage pops the page. A separate account list
 * item model gives every row the same bank icon.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;
using BrasaRex.DTO;

namespace BrasaRex.Views.Apply.SMS
{
    public class SmsBankingAccountListViewItem
    {
        public int AccID { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }

        /// <summary>
        /// Computed once by the static initializer, so every item shares one ImageSource instead of
        /// building its own.
        /// </summary>
        private static readonly ImageSource FenlarexBankIcon = AccountUtils.GetCircleBankImageSource("025");
        public ImageSource BankIcon { get; } = FenlarexBankIcon;
    }

    public class SmsBankingSubMenuPageCallBack : ISubMenuPageCallBack
    {
        // 1 - Apply SMS Banking

        private const int ApplySmsBankingMenuID = 1;
        /// <summary>
        /// These IDs must stay distinct, because OnSelectedItemMenu compares the selected MenuID
        /// against them to choose the flow.
        /// </summary>
        private const int CancelSmsBankingMenuID = 2;

        public override void OnLoadPage(ContentPage page, ProcessMode mode, bool isGotoTxn,
                                        object selectedObject, Label LblHeader, SyrorelBackNavigationBar NavBack,
                                        ListView ListMenu, BoxView SeparatorHeaderLine)
        {
            FullWaitingSign.ShowWaitingSign(page);

            Task.Run(() =>
            {
                var ItemsList = new List<SubMenuList>();
                var ApplySmsBankingMenuItem = new SubMenuList
                {
                    MenuID = ApplySmsBankingMenuID,
                    MenuText = ApplyResources.apply_sms_submenu_apply,
                    MenuTextAutomationId = "btnApplySmsBanking"
                };

                ItemsList.Add(ApplySmsBankingMenuItem);

                var CancelSmsBankingMenuItem = new SubMenuList
                {
                    MenuID = CancelSmsBankingMenuID,
                    MenuText = ApplyResources.apply_sms_submenu_cancel,
                    MenuTextAutomationId = "btnCancelSmsBanking"
                };

                ItemsList.Add(CancelSmsBankingMenuItem);

                // Controls can only be changed on the main thread. The waiting sign is removed
                // only after the list is bound.
                Device.BeginInvokeOnMainThread(() =>
                {
                    LblHeader.Text = ApplyResources.apply_sms_submenu_title;
                    SeparatorHeaderLine.Color = Color.Transparent;
                    SeparatorHeaderLine.Margin = new Thickness(0);
                    ListMenu.ItemsSource = ItemsList;

                    FullWaitingSign.RemoveWaitingSign(page);
                });
            });
        }

        public override void OnSelectedItemMenu(ContentPage page, SubMenuList SelectedItem)
        {
            // Nullable so that a null item or an unknown ID leaves flow empty and nothing opens.
            // For example, MenuID 2 gives Cancel.
            SmsBankingFlow? flow = null;

            if (SelectedItem?.MenuID == ApplySmsBankingMenuID)
            {
                flow = SmsBankingFlow.Apply;
            }
            else if (SelectedItem?.MenuID == CancelSmsBankingMenuID)
            {
                flow = SmsBankingFlow.Cancel;
            }

            if (flow.HasValue)
            {
                // The waiting sign is shown before the push and is not removed in this method.
                TaskUtils.SafeMutipleClickAction(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(page);
                    // The callback carries the chosen flow into the terms page, which opens with a
                    // close-style navigation bar.
                    await page.SafePushAndRemoveCurrentPage(new TermandConditionsPage(SubTypeTermandConditions.SmsBanking,
                                                                                      new SmsBankingTermCallback(flow.Value),
                                                                                      RegisterResources.H_TermAndCond,
                                                                                      null,
                                                                                      TermandConditionsPage.NavigationBarMode.Close));
                });
            }
        }

        public override Task<Page> OnBackPage(ContentPage page)
            => page.PopPage();
    }
}
