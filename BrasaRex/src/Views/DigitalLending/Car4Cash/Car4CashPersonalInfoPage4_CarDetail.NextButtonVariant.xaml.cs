/*
 * Handles the Next button on the car-detail step. It validates the entered data, saves the current
 * draft, then either shows the unsuccessful result page or loads bank and account lists before
 * moving to the bank-account step. A waiting sign covers the page while this runs.
 */
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashPersonalInfoPage4_CarDetail : ContentPage
    {
        public Car4CashPersonalInfoPage4_CarDetail()
        {
            InitializeComponent();
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            var result = await ValidateDataBeforeSend();

            // Validation has already finished by this point, so the waiting sign only covers the
            // draft save, the data loading and the navigation.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);

                if (result.IsError())
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess));
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                else
                {
                    // The bank list is fetched again on every successful pass.
                    Car4CashDraftModel.Current.MyBankList = await PrinoMex.Current.Connection.C4CBankList();
                    // The account list is fetched only when it is missing, an error or empty, so a
                    // non-empty list from an earlier pass is reused.
                    if (Car4CashDraftModel.Current.MyAccountList == null || Car4CashDraftModel.Current.MyAccountList.IsError() || Car4CashDraftModel.Current.MyAccountList?.Account == null || Car4CashDraftModel.Current.MyAccountList?.Account?.Count <= 0)
                    {
                        Car4CashDraftModel.Current.MyAccountList = await PrinoMex.Current.Connection.C4CListAccount();
                    }

                    await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashPersonalInfoPage5_BankAccount());
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
    }
}
