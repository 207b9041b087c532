/*
 * Shows a two-item unlock submenu and acts on the user's choice. Item 2 asks the server for an
 * unlock reference and pushes a result page. Item 1, or a null item, pushes the UnlockOTPPage form
 * with an UnlockOTPPageCallBack that carries the same state and useCustIdMd5 flags. The state
 * given at construction sets the back-button label and what OnBackPage does: 0 pops the page, 2 or
 * any other value logs out and returns to login. OnLoadPage subscribes three messages that each
 * remove this submenu, so the next page in the flow can take the submenu out of the navigation
 * stack. LoadData and NextStateFlow run through Task.Run and post their list and navigation
 * updates through Device.BeginInvokeOnMainThread.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.UserProfile
{
    public class UnlockOTPMenuCallBack : ISubMenuPageCallBack
    {
        /// <summary>
        /// The default constructor uses state 0, the settings entry, with useCustIdMd5 false.
        /// </summary>
        public UnlockOTPMenuCallBack() : this(0)
        {
        }
        readonly int state;
        readonly bool useCustIdMd5;
        /// <summary>
        /// The field initializer runs during construction, so the connection is read from
        /// PrinoMex.Current when the callback is created, not when a request is made.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// useCustIdMd5 chooses the ByCustIdMd5 form of the reference request and is passed on to
        /// UnlockOTPPageCallBack for the verify calls.
        /// </summary>
        public UnlockOTPMenuCallBack(int state, bool useCustIdMd5 = false)
        {
            this.state = state;
            this.useCustIdMd5 = useCustIdMd5;
        }

        public override void OnLoadPage(ContentPage page, ProcessMode mode, bool isGotoTxn, object selectedObject, Label LblHeader, Custom.SyrorelBackNavigationBar NavBack, ListView ListMenu, BoxView SeparatorHeaderLine)
        {
            base.OnLoadPage(page, mode, isGotoTxn, selectedObject, LblHeader, NavBack, ListMenu, SeparatorHeaderLine);

            //Hook event Re-subscribe event
            MessagingCenter.Subscribe<Object>(this, "unlock-otp-back", (obj) =>
            {
                // RemoveCurrnetPage calls RemovePage directly, so it runs on the sender's thread;
                // the senders of these messages here send from inside main-thread lambdas.
                RemoveCurrnetPage(page);
            });
            // UnlockOTPPageCallBack sends 'unlock-otp-online' after it pushes its success page,
            // and NextStateFlow sends 'unlock-otp-appform' after it pushes the reference result
            // page, so the submenu drops out from under either page.
            MessagingCenter.Subscribe<Object>(this, "unlock-otp-online", (obj) =>
            {
                RemoveCurrnetPage(page);
            });
            MessagingCenter.Subscribe<Object>(this, "unlock-otp-appform", (obj) =>
            {
                RemoveCurrnetPage(page);
            });

            // LoadData runs on a worker thread, so OnLoadPage returns before the menu items are
            // shown.
            Task.Run(async () =>
            {
                await LoadData(page, mode, isGotoTxn, selectedObject, LblHeader, NavBack, ListMenu, SeparatorHeaderLine);
            });
        }

        /// <summary>
        /// State 0 pops back to settings. State 2 calls LogOut with false and any other value calls
        /// it with true, then both go to the login page and return the same page as a completed
        /// task. An exception in any branch is swallowed and the page is still returned.
        /// </summary>
        public override Task<Page> OnBackPage(ContentPage page)
        {
            try
            {
                if (state == 0)
                {
                    return page.PopPage();
                }
                else if (state == 2)
                {
                    // ย้อนกลับไปหน้า LOGIN
                    Services.LoginLogoutUtils.LogOut(page, false);
                    Services.LoginLogoutUtils.BackToLoginPage();
                }
                else
                {
                    // ย้อนกลับไปหน้า LOGIN
                    Services.LoginLogoutUtils.LogOut(page, true);
                    Services.LoginLogoutUtils.BackToLoginPage();
                }

                return Task.FromResult(page as Page);
            }
            catch (Exception)
            {
            }

            return Task.FromResult(page as Page);
        }

        public override void OnSelectedItemMenu(ContentPage page, SubMenuList SelectedItem)
        {
            base.OnSelectedItemMenu(page, SelectedItem);
            // Item handling runs off the UI thread and the method returns at once; NextStateFlow
            // posts its own navigation to the main thread.
            Task.Run(async () =>
            {
                await NextStateFlow(page, SelectedItem);
            });
        } 

        /// <summary>
        /// Builds a fixed menu with IDs 1 and 2 and posts it to the main thread. The returned task
        /// is already complete, so awaiting it does not wait for the posted header and list update.
        /// </summary>
        private Task LoadData(ContentPage page, ProcessMode mode, bool isGotoTxn, object selectedObject, Label LblHeader, Custom.SyrorelBackNavigationBar NavBack, ListView ListMenu, BoxView SeparatorHeaderLine)
        {
            Custom.FullWaitingSign.ShowWaitingSign(page);

            List<SubMenuList> ItemsList = new List<SubMenuList>();
            SubMenuList item = new SubMenuList();
            item.MenuID = 1;
            item.MenuText = UserProfileResources.UnlockOTP_submenu_1;
            ItemsList.Add(item);

            item = new SubMenuList();
            item.MenuID = 2;
            item.MenuText = UserProfileResources.UnlockOTP_submenu_2;
            ItemsList.Add(item);
            
            Device.BeginInvokeOnMainThread(() =>
            {
                LblHeader.Text = UserProfileResources.UnlockOTP_page_submenu;
                ListMenu.ItemsSource = ItemsList;

                // Only state 0 shows the Settings label; every other state shows the back-to-login
                // text, which matches the logout branches of OnBackPage.
                if (state == 0)
                {
                    NavBack.Text = UserProfileResources.UserProfile_menu_Setting;//Setting
                }
                else
                {
                    NavBack.Text = RegisterResources.BackToLoginPage;//BackToLoginPage
                }
            });

            Custom.FullWaitingSign.RemoveWaitingSign(page);
            return Task.FromResult(false);
        }

        /// <summary>
        /// MenuID 2 takes the reference-request path; a null item or any other ID opens the
        /// verification form.
        /// </summary>
        private async Task NextStateFlow(ContentPage page, SubMenuList SelectedItem)
        {
            try
            {
                Custom.FullWaitingSign.ShowWaitingSign(page);
                bool isReason = false;
                if (SelectedItem != null && SelectedItem.MenuID == 2)// ปลดล๊อค ผ่านรหัส App
                {
                    isReason = true;
                }
                if (isReason)
                {
                    // The customer hash comes from the connection's CustomerID and falls back to
                    // SyrorelIdentity's stored hash when blank; it is only sent when useCustIdMd5
                    // is set.
                    var custIdMd5 = PrinoMex.Current.Connection.CustomerID.ToCustMD5();
                    if (custIdMd5.IsNullOrWhiteSpace() && !SyrorelIdentity.Current.CustIdMd5.IsNullOrWhiteSpace())
                    {
                        custIdMd5 = SyrorelIdentity.Current.CustIdMd5;
                    }
                    CustInfoEntity result;
                    if (useCustIdMd5)
                    {
                        result = await connection.RequestRefNoUnlockOTPByCustIdMd5(custIdMd5);
                    }
                    else
                    {
                        result = await connection.RequestRefNoUnlockOTP();
                    }
                    // The values start as success. An error result swaps in the failure image, the
                    // failure title and the server's ErrorMessage as the detail.
                    ImageSource imgLogo = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_success.png");
                    string titlApp = UserProfileResources.UnlockOTP_label_reset_success_app_titile;
                    string detailApp = UserProfileResources.UnlockOTP_label_reset_success_app_detail;

                    if (result.IsError())
                    {
                        imgLogo = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_failed.png");
                        titlApp = UserProfileResources.UnlockOTP_label_reset_failed_app_titile;
                        detailApp = result.ErrorMessage;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The result page gets the RefNo from the response and a
                        // ResultPageCallback built with this callback's state.
                        Loan.LoanManageAccount.ResultAppFromPage ResultAppFromPage = new Loan.LoanManageAccount.ResultAppFromPage(
                            result,
                             titlApp,
                             detailApp,
                             imgLogo,
                             "",//Fee Amount
                             result.RefNo,
                             new Views.UserProfile.UnlockOTP.ResultPageCallback(state)
                         );
                        await page.Navigation.PushAsync(ResultAppFromPage);
                        // The message is sent only after PushAsync completes, so this submenu is
                        // removed while the result page is already on top.
                        MessagingCenter.Send<Object>(page, "unlock-otp-appform");
                    });

                    Custom.FullWaitingSign.RemoveWaitingSign(page);
                }
                else
                {
                    // The form push and the removal of this page are posted as two main-thread
                    // calls. The removal is queued after the push is posted, but it does not wait
                    // for the awaited PushAsync to finish.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.Navigation.PushAsync(new Views.UserProfile.UnlockOTP.UnlockOTPPage(Common.AccountFlow.CASA, Common.ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(state, useCustIdMd5)));
                    });
                    Custom.FullWaitingSign.RemoveWaitingSign(page);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        page.Navigation.RemovePage(page);
                    });
                }
            }
            catch (Exception)
            {
                // Any failure clears the waiting sign and navigates nowhere.
                Custom.FullWaitingSign.RemoveWaitingSign(page);
            }
        }

        void RemoveCurrnetPage(ContentPage page)
        {
            page.Navigation.RemovePage(page);
        }
    }
}
