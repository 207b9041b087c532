/*
 * Shows a result page saying the account balance cannot cover the debit card fee, with a masked
 * account number, a button that copies the full number to the clipboard and a button that leaves
 * for the main page. The constructor sets the display properties before calling
 * InitializeComponent, and posts a page-view event only outside the replace-card flow.
 */
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.OpenAccOnline.New;
using BrasaRex.Views.OpenAccOnline.OAOStateBase;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.ApplyDebitCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BalanceNotEnoughPage : ContentPage
    {
        public string AccountNo { get; set; }
        public string ResultTitle { get; set; }
        public string AccountNoMasked { get; set; }

        /// <summary>
        /// Setting CardImage raises a property change so any binding to it refreshes.
        /// </summary>
        private ImageSource _cardImage;
        public ImageSource CardImage
        {
            get => _cardImage;
            set
            {
                _cardImage = value;
                OnPropertyChanged(nameof(CardImage));
            }
        }

        public BalanceNotEnoughPage(string accountNo, string fee)
        {
            if(!PrinoMex.Current.IsReplaceDCardFlow)
            {
                Track();
            }
           
            AccountNo = accountNo;

            // The fee string is inserted into the resource's format text as given, with no
            // conversion.
            ResultTitle = string.Format(JHWResources.card_apply_balance_remaining_not_enough, fee);
            AccountNoMasked = AccountUtils.GetTypeMaskAccount(accountNo);
            CardImage = ImageSource.FromResource(JHWResources.card_apply_copy_accountno_button);

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();
        }

        private async void Copy_AccountNO_Clicked(object sender, EventArgs eventArgs)
        {
            // Copies the full AccountNo, not AccountNoMasked.
            await Clipboard.SetTextAsync(AccountNo);
        }

        private void Track()
        {
            // Any flow value other than these two posts no page view.
            if (PrinoMex.Current.JHWFlow == (int)JHWFlowEnum.ExistingCustomer)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitFee_CopyAcct", "JHApplyDebit_ExistCust");
            }
            else if (PrinoMex.Current.JHWFlow == (int)JHWFlowEnum.NewCustomer)
            {
                PrinoMex.Current.PostPageViewJadhai("JHDebitFee_CopyAcct", "JHApplyDebit_NewCust");
            }
        }

        private async void Done_Clicked(object sender, EventArgs eventArgs)
        {
            // Resets the language before the main page is created and pushed.
            JHWUtils.ResetLanguage();
            await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
        }
    }
}
