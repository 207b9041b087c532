/*
 * Handles the bank-account step of the Car4Cash draft. When the page appears, it binds the draft's
 * bank list, pre-selects an account and switches between the matching-account and other-account
 * panels. It then restores the repayment radio choice from _payMethod. Next registers the account
 * with the backend and saves the draft whatever the result. On success it loads the required
 * document list and opens the photo step; on failure it opens the unsuccessful result page.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.Car4Cash.Common;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Custom;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.DTO;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashPersonalInfoPage5_BankAccount : ContentPage
    {
        public Car4CashPersonalInfoPage5_BankAccount()
        {
            InitializeComponent();

            BankListView.ItemTemplate = new DataTemplate(() => new BankSelectionRowViewCell());

            // BindingContext starts as ViewModel, but OnAppearing later sets it to the page
            // itself, so after the first appearance bindings resolve against page members.
            this.BindingContext = ViewModel;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            BankEntry.Text = "กรุณาเลือก";

            // A null Bank list is handled like an error response: the dialog is shown, and the
            // item source, panels and BankEntry text are left as set above.
            if (Car4CashDraftModel.Current.MyBankList.IsError() || Car4CashDraftModel.Current.MyBankList.Bank == null)
            { await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, Car4CashDraftModel.Current.MyBankList); }
            else
            {
                BankListView.ItemsSource = Car4CashDraftModel.Current.MyBankList.Bank;
                if (SelectedBank == null)
                {
                    // Pre-selects the first account whose bank code passes IsFenlarexBankCode; if none
                    // matches, SelectedBank stays null and the other-account panel is shown.
                    var _SelectedBank = Car4CashDraftModel.Current.MyBankList.Bank.FirstOrDefault(o => AccountUtils.IsFenlarexBankCode(o.BankCode));
                    SelectedBank = _SelectedBank;
                }

                // Both branches keep dalviromethod visible; only the two account panels swap.
                if (SelectedBank != null && AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                {
                    dalviroAccount.IsVisible = true;
                    otherAccount.IsVisible = false;
                    dalviromethod.IsVisible = true;
                }
                else
                {
                    dalviroAccount.IsVisible = false;
                    otherAccount.IsVisible = true;
                    dalviromethod.IsVisible = true;
                }



                // Raises the SelectedBank change so bound controls show the pre-selected value.
                this.OnPropertyChanged("SelectedBank");

                BankEntry.Text = "";
            }




            // _payMethod has three states: true checks RSBymyself, false checks RSDeduction, and
            // null clears both so no repayment method appears chosen.
            if (_payMethod == true)
            {
                RSBymyself.Checked = true;

            }
            else if (_payMethod == false)
            {
                RSDeduction.Checked = true;
            }
            else
            {
                RSBymyself.Checked = false;
                RSDeduction.Checked = false;
            }

            this.BindingContext = this;
            _isFirstLoad = false;
            IsIndicatorRunning = false;

        }


        private async void Next_Clicked(object sender, EventArgs e)
        {
            {
                // CitizenId is passed as null when PersonInfo is missing. The draft is saved
                // before the result is checked, so it is kept even when the call fails.
                var result = await PrinoMex.Current.Connection.DLAccountAdd(Car4CashDraftModel.Current.PersonInfo?.CitizenId, PrinoMex.Current.AccessCode);

                Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);

                if (!result.IsError())
                {
                    // HaveSlip false or null both map to "Self Employed".
                    var reqestype = Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip == true ? "Employee" : "Self Employed";

                    Car4CashDraftModel.Current.ReqDocList = await PrinoMex.Current.Connection.C4CRequestDocumentList(reqestype);

                    await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashTakePhotoDocList(fromNextButton: true));

                    // The waiting sign is removed only after the next page has been pushed.
                    FullWaitingSign.RemoveWaitingSign(this);

                }
                else
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, ""));

                    FullWaitingSign.RemoveWaitingSign(this);


                }
            }
        }
    }
}
