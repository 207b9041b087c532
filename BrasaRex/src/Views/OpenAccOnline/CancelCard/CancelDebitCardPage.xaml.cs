/*
 * Runs the page that cancels the debit card of one account. The constructor stores the account,
 * builds the view model from its account number and binds it. Close removes the page directly, and
 * cancel clears the PrinoMex.Current.isGotoCloseAccount flag and pops the current page. Confirm
 * sends a cancel request by account ID and pushes either an error page or an info page with the
 * result. Both async handlers show a full-screen waiting sign first and remove it afterwards, and
 * exceptions are shown in an error dialog.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.ViewModels.General;
using BrasaRex.ViewModels.OpenAccOnline;
using BrasaRex.ViewModels.OpenAccOnline.CancelCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.SAL;
using BrasaRex.Helpers;

namespace BrasaRex.Views.OpenAccOnline.CancelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelDebitCardPage
    {
        private CancelDebitCardViewmodel vm;
        /// <summary>
        /// Account ID kept for the cancel request in ConfirmButtonClicked.
        /// </summary>
        private int AccID;
        private string cardNumberMask;
        private AccountEntity accountEntity;

        public AccountEntity Account
        {
            get => accountEntity;
            set
            {
                accountEntity = value;
                // Raises change notification so bindings on Account refresh.
                OnPropertyChanged();
            }
        }
        
        public CancelDebitCardPage(AccountEntity account)
        {
            Account = account;
            NavigationPage.SetHasNavigationBar(this, false);
            vm = new CancelDebitCardViewmodel(account.AccNo);
            AccID = account.AccID;
            cardNumberMask = AccountUtils.GetTypeMaskAccount(account.AccNo);
            // BindingContext is set before InitializeComponent, so XAML bindings resolve against
            // vm as they are created.
            BindingContext = vm;
            InitializeComponent();
        }
        
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from removing the page is swallowed, so the close button never
                // surfaces an error.
                Navigation.RemovePage(this);
            }
            catch (Exception)
            {
                // ignore
            }
        }

        async void CancelButtonClicked(object sender, EventArgs e)
        {
            var page = NavigationUtils.GetCurrentPage();
            
            FullWaitingSign.ShowWaitingSign(page);
            // Resetting the flag here means leaving this page does not carry the close-account
            // path forward.
            if (PrinoMex.Current.isGotoCloseAccount == true)
            {
                PrinoMex.Current.isGotoCloseAccount = false;
            }
            try
            {
               await NavigationUtils.PopPage(page);
                
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(page, ex);
            }

            FullWaitingSign.RemoveWaitingSign(page);
        }

        async void ConfirmButtonClicked(object sender, EventArgs e)
        {
            var page = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(page);
            try
            {
                var inquiry = await PrinoMex.Current.Connection.CancelDebitCardRequest(AccID);
                // A null reply is treated as failure just like one reporting an error.
                if (inquiry == null || inquiry.IsError())
                {
                    // With a null reply there is no server message, so the generic
                    // unexpected-error text with the " (X12)" suffix is used.
                    var viewmodel = new JHWErrorPageViewModel(inquiry != null ? inquiry.ErrorMessage : StringResources.error_message_unexpected + " (X12)", null, JHWResources.card_cancel_error_title, JHWResources.card_apply_retry,
                        JHWResources.card_apply_alert_failed_image, NextPage.ToMainPage);
                    var errorCancelCardPage = new ApplyDebitCardErrorPage(viewmodel);
                    await NavigationUtils.PushPageWithoutTabBar(page, errorCancelCardPage);
                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(page, new CancelDebitCardInfoPage(accountEntity, inquiry));
                }
                
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(page, ex);
            }

            // Reached after either branch or a caught exception.
            FullWaitingSign.RemoveWaitingSign(page);
        }
    }
}
