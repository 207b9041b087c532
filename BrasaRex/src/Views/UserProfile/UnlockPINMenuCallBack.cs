/*
 * PIN-unlock variant of the unlock submenu. It builds its two-item menu synchronously in
 * OnLoadPage and handles the choice directly in an async void override. Item 2 requests an unlock
 * reference from the connection and pushes a result page. Any other choice pushes the shared
 * UnlockOTPPage form with UnlockOTPPageCallBack(State, false), so this path never uses the
 * customer-hash calls. After either push the menu page removes itself, and the three subscribed
 * messages also remove it by posting RemovePage to the main thread.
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
    public class UnlockPINMenuCallBack : ISubMenuPageCallBack
    {
        public UnlockPINMenuCallBack() : this(0)
        {
        }
        /// <summary>
        /// State is a public settable field. 0 means the settings entry; any other value shows a
        /// plain back label and logs out when back is pressed.
        /// </summary>
        public int State = 0;
        SyrorelConnection connection = PrinoMex.Current.Connection;
        public UnlockPINMenuCallBack(int state)
        {
            State = state;
        }

        public override void OnLoadPage(ContentPage page, ProcessMode mode, bool isGotoTxn, object selectedObject, Label LblHeader, Custom.SyrorelBackNavigationBar NavBack, ListView ListMenu, BoxView SeparatorHeaderLine)
        {
            base.OnLoadPage(page, mode, isGotoTxn, selectedObject, LblHeader, NavBack, ListMenu, SeparatorHeaderLine);

            //Hook event Re-subscribe event
            MessagingCenter.Subscribe<Object>(this, "unlock-otp-back", (obj) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    page.Navigation.RemovePage(page);
                });
            });
            MessagingCenter.Subscribe<Object>(this, "unlock-otp-online", (obj) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    page.Navigation.RemovePage(page);
                });
            });
            MessagingCenter.Subscribe<Object>(this, "unlock-otp-appform", (obj) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    page.Navigation.RemovePage(page);
                });
            });

            LblHeader.Text = UserProfileResources.UnlockPIN_page_submenu;
            List<SubMenuList> ItemsList = new List<SubMenuList>();
            SubMenuList item = new SubMenuList();
            item.MenuID = 1;
            item.MenuText = UserProfileResources.UnlockPIN_submenu_1;
            ItemsList.Add(item);

            item = new SubMenuList();
            item.MenuID = 2;
            item.MenuText = UserProfileResources.UnlockPIN_submenu_2;
            ItemsList.Add(item);
            ListMenu.ItemsSource = ItemsList;

            if (State == 0)
            {
                NavBack.Text = UserProfileResources.UserProfile_menu_Setting;//Setting
            }
            else
            {
                NavBack.Text = StringResources.button_back;
            }
        }

        /// <summary>
        /// There are only two branches: state 0 pops, and every other value calls LogOut with true
        /// and awaits the return to login. Exceptions are swallowed and the page is returned.
        /// </summary>
        public override async Task<Page> OnBackPage(ContentPage page)
        {
            try
            {
                if (State == 0)
                {
                    return await page.PopPage();
                }
                else
                {
                    // ย้อนกลับไปหน้า LOGIN
                    Services.LoginLogoutUtils.LogOut(page, true);
                    await Services.LoginLogoutUtils.BackToLoginPage();
                }

                return await Task.FromResult(page as Page);
            }
            catch (Exception)
            {
            }

            return await Task.FromResult(page as Page);
        }

        /// <summary>
        /// Because this override is async void, the caller cannot observe a failure. The whole body
        /// is wrapped so that any exception is dropped and no navigation follows.
        /// </summary>
        public override async void OnSelectedItemMenu(ContentPage page, SubMenuList SelectedItem)
        {
            try
            {
                base.OnSelectedItemMenu(page, SelectedItem);
                bool isReason = false;
                if (SelectedItem != null && SelectedItem.MenuID == 2)// ปลดล๊อค ผ่านรหัส App
                {
                    isReason = true;
                }

                if (isReason)
                {
                    // This path always makes the plain reference request and ignores any customer
                    // hash.
                    var result = await connection.RequestRefNoUnlockOTP();
                    ImageSource imgLogo = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_success.png");
                    string titlApp = UserProfileResources.UnlockPIN_label_reset_success_app_titile;
                    string detailApp = UserProfileResources.UnlockPIN_label_reset_success_app_detail;

                    if (result.IsError())
                    {
                        imgLogo = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigOTP_failed.png");
                        titlApp = UserProfileResources.UnlockPIN_label_reset_failed_app_titile;
                        detailApp = result.ErrorMessage;
                    }

                    // ResultPageCallback is built with its default constructor here, not with
                    // State.
                    var ResultAppFromPage = new Loan.LoanManageAccount.ResultAppFromPage(
                     result,
                     titlApp,
                     detailApp,
                     imgLogo,
                     "",//Fee Amount
                     result.RefNo,
                     new Views.UserProfile.UnlockOTP.ResultPageCallback()
                 );
                    await page.Navigation.PushAsync(ResultAppFromPage);
                    MessagingCenter.Send<UnlockPINMenuCallBack>(this, "unlock-otp-appform");

                }
                else
                {
                    // The form always starts in the CASA flow, and the callback passed to it takes
                    // this menu's State.
                    await page.Navigation.PushAsync(new Views.UserProfile.UnlockOTP.UnlockOTPPage(Common.AccountFlow.CASA, Common.ModuleFlow.UnlockOTP, new UnlockOTPPageCallBack(State, false)));
                }

                // Runs after either push completes and removes this menu, so going back from the
                // next page skips it.
                page.Navigation.RemovePage(page);
            }
            catch (Exception)
            {
            }
        }
    }
}
