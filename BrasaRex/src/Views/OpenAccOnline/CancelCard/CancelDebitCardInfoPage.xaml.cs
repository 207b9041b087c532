/*
 * Shows the details of a debit card being cancelled (emboss name, masked account number and refund
 * fee) and lets the user either back out or go on to confirm the refund transfer. The constructor
 * copies values from the inquiry into bindable properties and sets the page as its own
 * BindingContext, so the XAML binds straight to those properties. The Cancel handler replaces the
 * current page with a card detail page. The Confirm handler builds a TransactionEntity from the
 * inquiry and its account and pushes a confirmation page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.DebitcardDetail;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.CancelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelDebitCardInfoPage : ContentPage
    {
        private string cardNo, cardNoMask, cardName, refund;
        /// <summary>
        /// Both are set once in the constructor. Account comes from the inquiry, not from the
        /// constructor's account parameter, so the refund goes to the inquiry's account.
        /// </summary>
        private CancelCardInquiryEntity CardInquiry;
        private AccountEntity Account;

        public string CardName
        {
            get
            {
                return cardName;
            }
            set
            {
                cardName = value;
                // The string passed must match the property name exactly, or bound XAML controls
                // will not refresh when the value changes.
                OnPropertyChanged("CardName");
            }
        }

        public string CardNo
        {
            get
            {
                return cardNo;
            }
            set
            {
                cardNo = value;
                OnPropertyChanged("CardNo");
            }
        }

        public string CardNoMask
        {
            get
            {
                return cardNoMask;
            }
            set
            {
                cardNoMask = value;
                OnPropertyChanged("CardNoMask");
            }
        }

        public string Refund
        {
            get
            {
                return refund;
            }
            set
            {
                refund = value;
                OnPropertyChanged("Refund");
            }
        }
        public CancelDebitCardInfoPage(AccountEntity account, CancelCardInquiryEntity cardInquiyEntity)
        {
            CardInquiry = cardInquiyEntity;
            Account = cardInquiyEntity.Account;
            CardName = cardInquiyEntity.CustomerEmbossName;
            CardNoMask = AccountUtils.GetTypeMaskAccount(account.AccNo);
            // These two lines write the backing fields directly, so no PropertyChanged is raised.
            // Bindings still pick the values up because BindingContext and InitializeComponent
            // come after.
            cardNo = account.AccNo;
            refund = cardInquiyEntity.RefundFee;
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            InitializeComponent();
        }

        // ปุ่มย้อนกลับ
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception while removing the page is ignored, so a failed removal leaves the
                // user on this page with no message.
                Navigation.RemovePage(this);

            }
            catch (Exception) { }
        }

        private async void CancelButtonClicked(object sender, EventArgs e)
        {
            Page CurrentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(CurrentPage);

            try
            {
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetCurrentPage());
                PrinoMex.Current.isGotoCloseAccount = false;
                await NavigationUtils.PushAndRemoveNavigationStack(
                    CurrentPage,
                    new DCardDetailPage(false),
                    1);
                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetCurrentPage());
            }
            catch (Exception error)
            {
                await ErrorUtils.ShowErrorDialog(CurrentPage, error);
            }

            // This runs on both the success path and the error path, so the waiting sign is
            // removed from the original page even if navigation threw.
            FullWaitingSign.RemoveWaitingSign(CurrentPage);
        }

        private async void ConfirmButtonClicked(object sender, EventArgs e)
        {
            var Page = NavigationUtils.GetCurrentPage();

            // RefundFee must parse as a decimal in the current culture. Otherwise decimal.Parse
            // throws here, before any navigation, and the error is shown in a dialog.
            try
            {
            // The transaction has an empty source account number and uses the refund resource text
            // as its source name, with the destination taken from the inquiry's account.
            var transactionItem = new TransactionEntity()
            {
                RefNo = this.CardInquiry.RefNo,
                Amount = decimal.Parse(this.CardInquiry.RefundFee),
                FrAccNo = "",
                FrAccNameEN = ZENDEREXResources.canncelcard_refund,
                FrAccNameTH = ZENDEREXResources.canncelcard_refund,
                ToAccNo = this.Account.AccNo,
                ToAccNameEN = this.Account.AccName,
                ToAccNameTH = this.Account.AccName,
                TranDateTime = this.CardInquiry.TranDateTime,
                RecurringType = RecurringType.None,
                Memo = "",
                ConfirmFlow = 1
            };
            // The card number passed here comes from the constructor's account parameter, not from
            // the inquiry's account.
            await NavigationUtils.PushPageWithoutTabBar(Page, new CancelDebitCardTranferConfirmPage(transactionItem,
                this.Account,
                this.cardNo)
                );
            }
            catch (Exception error)
            {
                await ErrorUtils.ShowErrorDialog(Page, error);
            }
        }
    }
}
