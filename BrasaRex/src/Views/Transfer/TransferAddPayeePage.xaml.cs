/*
 * Collects a payee's bank and account number and returns them to the transfer flow as an
 * AccountEntity. Tapping the bank row opens a bank picker modally, and its "bank_selected" message
 * fills the bank label and Bank. The Next button is enabled only once both values pass the check
 * in UpdateNextButton. Clicking it builds the account, sends "toaccount_selected" and closes this
 * modal.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
    public partial class TransferAddPayeePage : ContentPage
    {
        public BankEntity Bank { get; set; }
        public string AccountNumber { get; set; }

        public TransferAddPayeePage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // This handler runs for any sender that publishes "bank_selected" with a BankEntity,
            // not only the picker opened by BankRow_Tapped.
            MessagingCenter.Subscribe<object, BankEntity>(this, "bank_selected", (sender, bank) =>
            {
                // Only "th" shows the Thai name; every other language shows the English name.
                if (PrinoMex.Current.Language == "th")
                {
                    BankNameLabel.Text = bank.BankNameTH;
                }
                else
                {
                    BankNameLabel.Text = bank.BankNameEN;
                }
                BankNamePlaceholderLabel.IsVisible = false;
                Bank = bank;
                UpdateNextButton();
            });
        }

        public void NextButton_Clicked(object sender, EventArgs e)
        {
            AccountEntity account = new AccountEntity();

            // Bank is non-null here only because NextButton stays disabled until a bank is chosen;
            // the Fenlarex check picks the account group.
            if (AccountUtils.IsFenlarexBankCode(Bank.BankCode))
            {
                account.AccGroup = AccountGroup.FENLAREX3rd;
            }
            else
            {
                account.AccGroup = AccountGroup.ORFT3rd;
            }
            account.BankCode = Bank.BankCode;
            account.BankNameEN = Bank.BankNameEN;
            account.BankNameTH = Bank.BankNameTH;
            account.AccNo = AccountNumber;

            // Listeners of "toaccount_selected" get the entity before this modal is popped.
            MessagingCenter.Send<object, AccountEntity>(this, "toaccount_selected", account);

            Navigation.PopModalAsync();
        }

        public void BankRow_Tapped(object sender, EventArgs e)
        {
            Navigation.PushModalAsync(new TransferSelectBankPage());
        }

        public void AccNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateNextButton();
        }

        private void UpdateNextButton()
        {
            // With a bank chosen, a 9-character AccountNumber keeps the button disabled and 10
            // characters enable it; a null AccountNumber disables it.
            bool enable = (Bank != null) && (AccountNumber != null && AccountNumber.Length >= 10);
            NextButton.IsEnabled = enable;
            AccNoEntry.IsVisibleIcon = enable;
        }
    }
}
