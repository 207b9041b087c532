/*
 * Builds a two-item change-mobile submenu and, when an item is tapped, asks the server for the
 * user type and opens the next page in the flow. OnLoadPage hands list building to a background
 * task, and that task pushes the header, separator and items to the controls on the main thread.
 * OnSelectedItemMenu turns the tapped item's MenuID into a flag and sends it to
 * GetUserTypeChangeMobile. For the existing-mobile item it then opens EditMobilePage directly; for
 * the other item it goes through NavigateToChangeMobileVerifyInfo, which picks the page from the
 * returned user type. The two menu ID constants connect the items built in LoadData to the branch
 * taken on selection.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using BrasaRex.ViewModels.Login;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.ViewModels.Login.Callback.ChangeMobile;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.UserProfile.ChangeMobile
{
    /// <summary>
    /// Callback for using in [ChangeMobileMenuPage]
    /// </summary>
    public class ChangeMobileMenuCallBack : ISubMenuPageCallBack
    {
        /// <summary>
        /// LoadData assigns these IDs to the items. On selection only HasExisitingMobileMenuID is
        /// compared, so any other ID, 2 included, starts the no-existing-mobile flow.
        /// </summary>
        public const int HasExisitingMobileMenuID = 1;
        public const int HasNoExisitingMobileMenuID = 2;

        /// <summary>
        /// Only the header label, list and separator are used; mode, isGotoTxn, selectedObject and
        /// NavBack are ignored. The method returns before the list is filled.
        /// </summary>
        public override void OnLoadPage(ContentPage page, ProcessMode mode, bool isGotoTxn, object selectedObject, Label LblHeader, SyrorelBackNavigationBar NavBack, ListView ListMenu, BoxView SeparatorHeaderLine)
        {
            // Run in Background thread
            Task.Run(
                () => LoadData(page, LblHeader, ListMenu, SeparatorHeaderLine)
                );
        }

        public override Task<Page> OnBackPage(ContentPage page) => page.Navigation.PopAsync();

        public override void OnSelectedItemMenu(ContentPage page, SubMenuList SelectedItem)
        {
            try
            {
                // Run in Background thread
                Task.Run(
                async () =>
                {
                    // The waiting sign stays up through the server call and the navigation, and is
                    // taken down once the chosen branch finishes.
                    FullWaitingSign.ShowWaitingSign(page);

                    // For example, tapping the item with MenuID 1 gives true and MenuID 2 gives
                    // false.
                    bool hasExisitingMobileNo = SelectedItem.MenuID == HasExisitingMobileMenuID;

                    // The flag tells the server which flow is wanted, and the returned UserType
                    // decides the RegisterType passed to the next page.
                    var resultUserType = await PrinoMex.Current.Connection.GetUserTypeChangeMobile(hasExisitingMobileNo);

                    // A null response and an error response both go to the error dialog, so
                    // nothing below runs on them.
                    if (resultUserType == null || resultUserType.IsError())
                    {
                        page.SafeShowErrorDialog(resultUserType);
                    }
                    else if (resultUserType.UserType == null)
                    {
                        // A response without an error but with no UserType cannot be turned into a
                        // RegisterType, so it is reported as unexpected.
                        ErrorUtils.PopupUnexcpectedError(page, resultUserType);
                    }
                    // Navigate
                    else if (hasExisitingMobileNo)
                    {
                        // Don't verify OTP or verify identity
                        await page.SafePushAsync(new EditMobilePage(EditMobilePage.ChangeMobileFlow.ExistingMobile, (RegisterType)resultUserType.UserType.Value)
                        );
                    }
                    else
                    {
                        // Users without their existing mobile need an extra step, chosen by their
                        // user type.
                        await NavigateToChangeMobileVerifyInfo(page, resultUserType);
                    }

                    FullWaitingSign.RemoveWaitingSign(page);
                });
            }
            catch (Exception ex)
            {
                page.SafeShowErrorDialog(ex);
            }
        }

        #region Private Method

        /// <summary>
        /// CASAWOCard users go straight to EditMobilePage in the no-existing flow. Any other type
        /// gets a verify-identity callback looked up by type and flow, and VerifyIdentityPage is
        /// built from parameters derived from that callback.
        /// </summary>
        private async Task NavigateToChangeMobileVerifyInfo(ContentPage page, UserStatusEntity resultUserType)
        {
            // เพื่อนำไปแสดงบนหน้าจอ ยังไม่มีการเรียก Service
            if (resultUserType.UserType == (int)RegisterType.CASAWOCard)
            {
                await page.SafePushAsync(
                    new EditMobilePage(EditMobilePage.ChangeMobileFlow.NoExisitingMobile,
                    RegisterType.CASAWOCard)
                );

                return;
            }

            // Implement callback
            BaseChangeMobileVerifyIdentityCallback callback = VerifyIdentityCallbackHelper.GetChangeMobileVerifyIdentityCallback(
                ((RegisterType?)resultUserType.UserType),
                EditMobilePage.ChangeMobileFlow.NoExisitingMobile);

            // No callback exists for this user type, so the flow stops with a popup.
            if (callback == null)
            {
                await ErrorUtils.PopupUnexcpectedError(page, "null callback");
                return;
            }

            // Parameter for Verify Identity page
            var param = ChangeMobileHelper.BuildChangeMobileVerifyPageParam(callback);

            // Navigate
            await page.SafePushAsync(
                NavigationUtils.InitializePage<VerifyIdentityPage, VerifyIdentityViewModel<ResultEntity>>(param)
                );
        }

        /// <summary>
        /// Load submenu
        /// </summary>
        /// <param name="page"></param>
        /// <param name="LblHeader"></param>
        /// <param name="ListMenu"></param>
        private Task LoadData(ContentPage page, Label LblHeader, ListView ListMenu, BoxView SeparatorHeaderLine)
        {
            // The work here runs synchronously even though the method returns a Task; OnLoadPage
            // runs it inside Task.Run.
            FullWaitingSign.ShowWaitingSign(page);

            List<SubMenuList> ItemsList = new List<SubMenuList>();

            SubMenuList ListSubMenu = new SubMenuList
            {
                MenuID = HasExisitingMobileMenuID,
                MenuText = UserProfileResources.ChangeMobile_submenu_1,
                MenuTextAutomationId = "btnExistingMobile"
            };
            ItemsList.Add(ListSubMenu);

            ListSubMenu = new SubMenuList
            {
                MenuID = HasNoExisitingMobileMenuID,
                MenuText = UserProfileResources.ChangeMobile_submenu_2,
                MenuTextAutomationId = "btnNoExistingMobile"
            };
            ItemsList.Add(ListSubMenu);

            // The controls are changed on the main thread because this method is called from a
            // background task.
            Device.BeginInvokeOnMainThread(() =>
            {
                LblHeader.Text = UserProfileResources.ChangeMobile_page_changemobile;
                SeparatorHeaderLine.Color = Color.Transparent;
                ListMenu.ItemsSource = ItemsList;
            });

            FullWaitingSign.RemoveWaitingSign(page);

            // Returns an already completed task; OnLoadPage never reads the false value.
            return Task.FromResult(false);
        }

        #endregion
    }
}
