/*
 * Handles a menu of three temporary-access actions. Each command raises MenuClicked with its Menu
 * value and then navigates: to the terms page for a temporary user, to the request page, or into
 * the temporary PIN login flow. A shared clickingMenu flag makes a tap do nothing while another
 * action is in progress, and a full-screen waiting sign covers the page meanwhile. Any exception
 * inside an action is caught and discarded, so the sign is removed and the flag reset on every
 * path.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using BrasaRex.Contracts;
using BrasaRex.Models;
using BrasaRex.Models.PopupImage;
using BrasaRex.DTO.UserProfile;
using BrasaRex.Services;
using BrasaRex.Services.Network.NHTTP;
using BrasaRex.Services.RedirectReceiver.UpdateTermConditionV2;
using BrasaRex.Services.Strings;
using BrasaRex.Services.Token;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Notification;
using BrasaRex.Views.Register;
using BrasaRex.Views.TermandConditions;
using BrasaRex.Views.UpdatePhoneNoConfirmOtp;
using BrasaRex.Views.UserProfile.RequestTemp;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views;
using BrasaRex.Views.Accounts;
using BrasaRex.Views.Finance;
using BrasaRex.Views.QrPayment.GenerateQR.InformationQR;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.ChangePassword;
using BrasaRex.Views.UserProfile.LockedService;
using BrasaRex.Views.UserProfile.PinCode;
using System.Windows.Input;
using BrasaRex.Views.Login;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.UserProfile.RequestTemp
{
    public class RequestAndLoginTempPasswordViewModel : ViewModelBase
    {
        /// <summary>
        /// Tells MenuClicked handlers which action was chosen.
        /// </summary>
        public enum Menu
        {
            LoginTempPassword,
            RequestTempPassword,
            LoginTempPin,
        }

        /// <summary>
        /// Raised inside the try block, before navigation starts.
        /// </summary>
        public event EventHandler<Menu> MenuClicked;

        public ICommand LoginTempPasswordCommand { get; private set; }
        public ICommand RequestTempPasswordCommand { get; private set; }
        public ICommand LoginTempPinCommand { get; private set; }

        /// <summary>
        /// Shared by all three commands, so a second tap, even on a different item, is ignored
        /// until the first action finishes its navigation.
        /// </summary>
        private bool clickingMenu;

        public RequestAndLoginTempPasswordViewModel()
        {
            LoginTempPasswordCommand = new Command(async () => { await LoginTempPassword(); });
            RequestTempPasswordCommand = new Command(async () => { await RequestTempPassword(); });
            LoginTempPinCommand = new Command(async () => { await LoginTempPin(); });
        }

        async Task LoginTempPassword()
        {
            if (!clickingMenu)
            {
                clickingMenu = true;
                FullWaitingSign.ShowWaitingSign(Page);
                try
                {
                    MenuClicked.Invoke(this, Menu.LoginTempPassword);
                    // Clears the privilege detail held by PrinoMex.Current before the terms flow
                    // starts.
                    PrinoMex.Current.ClearPrivilegeDetail();
                    // The callback carries the TemporaryUser product into the terms page, which
                    // opens with the PromoteTemp subtype and a Close button in its navigation bar.
                    var callback = new RegisterTermCallBack(DTO.RegisterProduct.TemporaryUser);
                    var newPage = new TermandConditionsPage(DTO.SubTypeTermandConditions.PromoteTemp, callback, RegisterResources.H_TermAndCond, null, TermandConditionsPage.NavigationBarMode.Close);
                    // Awaiting the push keeps the waiting sign up until the navigation call
                    // returns.
                    await Page.PushPageWithoutTabBar(newPage);
                }
                catch (Exception)
                {

                }
                // Placed after the try/catch, so it runs whether the action succeeded or threw.
                FullWaitingSign.RemoveWaitingSign(Page);
                clickingMenu = false;
            }
        }

        async Task RequestTempPassword()
        {
            if (!clickingMenu)
            {
                clickingMenu = true;
                FullWaitingSign.ShowWaitingSign(Page);
                try
                {
                    MenuClicked.Invoke(this, Menu.RequestTempPassword);
                    var newPage = new RequestTempPage();
                    await Page.PushPageWithoutTabBar(newPage);
                }
                catch (Exception)
                {

                }
                FullWaitingSign.RemoveWaitingSign(Page);
                clickingMenu = false;
            }
        }

        async Task LoginTempPin()
        {
            if (!clickingMenu)
            {
                clickingMenu = true;
                FullWaitingSign.ShowWaitingSign(Page);
                try
                {
                    MenuClicked.Invoke(this, Menu.LoginTempPin);
                    // LoginHelper performs the navigation; it is awaited so the sign and the flag
                    // wait for it to finish.
                    await LoginHelper.GoToTermLoginTempPin(Page);
                }
                catch (Exception)
                {

                }
                FullWaitingSign.RemoveWaitingSign(Page);
                clickingMenu = false;
            }
        }
    }
}
