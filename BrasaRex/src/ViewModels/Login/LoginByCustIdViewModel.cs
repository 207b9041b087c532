using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.Login
{
    /// <summary>
    /// Sign-in on a new device (LoginCustIdPage) with customer id and password. As in the DirectPay
    /// login, the customer id goes to the server as it was typed, with LoginType.PASS, through
    /// LoginLogoutUtils.LogIn; a successful sign-in goes on to the new-device steps (terms, identity
    /// check, OTP, PIN set-up) that bind this device, and from there to the overview.
    /// </summary>
    public class LoginByCustIdViewModel : ViewModelBase
    {
        private string username;
        public string Username
        {
            get => username;
            set
            {
                SetProperty(ref username, value);
                // Next's enabled state depends on both fields.
                OnPropertyChanged(nameof(NextCommand));
            }
        }

        private string password;
        public string Password
        {
            get => password;
            set
            {
                SetProperty(ref password, value);
                OnPropertyChanged(nameof(NextCommand));
            }
        }

        public LoginByCustIdViewModel() : base(null)
        {
        }

        public override async void NextExecute()
        {
            if (IsBusy || !CanNextExecute())
                return;

            IsBusy = true;
            // A transaction waiting for the sign-in (an e-payment link) runs once the new-device
            // steps have bound this device (LogInNewDevice), not at this password step.
            var transactionAfterLogin = PrinoMex.Current.TransactionUtilAfterLogin;
            PrinoMex.Current.TransactionUtilAfterLogin = null;
            try
            {
                await LoginLogoutUtils.LogIn(new LoginParam
                {
                    CurrentPage = Page as ContentPage,
                    CustIdMd5 = Username.Trim(),
                    Password = Password,
                    LoginBy = LoginBy.Button,
                    LoginType = LoginType.PASS,
                    LoginForm = "CustId-Button",
                    IsNextPage = false,
                    ForceNextPage = Views.Login.LoginPage.CreateNewDeviceTermsPage(),
                    IsRemovePageAfterLogin = true
                });
            }
            finally
            {
                PrinoMex.Current.TransactionUtilAfterLogin = transactionAfterLogin;
                IsBusy = false;
            }
        }

        public override bool CanNextExecute()
        {
            return !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrEmpty(Password);
        }
    }
}
