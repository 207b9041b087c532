/*
 * Handles a registration step where the user enters a passbook or OD value and submits it. Typing
 * into the entry enables or disables the Next button. On submit, a value made only of zeros is
 * rejected locally with error code M0017; any other value is sent to RegisterAccount. A failure
 * shows an error dialog, and a success opens the PIN instruction page for a temporary user. A
 * waiting sign covers the page for the whole submit.
 */
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Utils;

namespace BrasaRex.Views.Register
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassbookDetailsPage : ContentPage
    {
        private string _txtPassOD;
        public string txtPassOD
        {
            set
            {
                _txtPassOD = value;
                OnPropertyChanged(nameof(txtPassOD));
            }
            get => _txtPassOD;
        }

        public PassbookDetailsPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            // The page is its own binding context, so XAML bindings resolve against txtPassOD, and
            // its setter's change notification updates them.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            RegisterAnalyticHelper.PostPageVerifyPassbookOrODLimit();
        }

        private void ODPASS_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeColorButton();
        }
        /// <summary>
        /// Next stays disabled while the entry is null or empty.
        /// </summary>
        private void ChangeColorButton()
        {
            if (!txtPassOD.IsNullOrEmpty())
            {
                btnNext.IsEnabled = true;
            }
            else
            {
                btnNext.IsEnabled = false;
            }
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                // HasCall tells a local rejection apart from a server failure, so the failure
                // analytics event is posted only after a real call.
                bool HasCall = false;
                ResultEntity _registerAccount = new ResultEntity();
                // Trim('0') strips zeros at both ends, so "000" becomes empty and is rejected
                // here, while "0100" becomes "1" and goes to the server unchanged.
                if (txtPassOD.Trim('0').IsNullOrEmpty())
                {
                    _registerAccount.ErrorMessage = RegisterResources.passbook_od_incorrect;
                    _registerAccount.ErrorCode = "M0017";
                }
                else
                {
                    _registerAccount = await PrinoMex.Current.Connection.RegisterAccount(txtPassOD);
                    HasCall = true;
                }

                // A null result from the server counts as a failure.
                if (_registerAccount == null || _registerAccount.IsError())
                {
                    if (HasCall)
                    {
                        RegisterAnalyticHelper.PostEventVerifyPassbookOrODLimitFail(_registerAccount);
                    }
                    await ErrorUtils.ShowErrorDialog(this, _registerAccount);
                }
                else
                {
                    await NavigationUtils.GoToPinInstructionPage(this, new RegisterSetPinCallback(RegisterProduct.TemporaryUser), null, null);
                }
            }
            catch (Exception) { }
            finally
            {
                // Runs on every outcome, including swallowed exceptions, so the waiting sign is
                // always removed.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        public async void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception) { }
        }
    }
}
