/*
 * Lets the user set or clear the nickname of one loan account. The constructor fills the bound
 * Nickname and the account's DisplayAccountType from any stored nickname, and the page is its own
 * binding source. Focus handlers recolour the entry underline, and the text handler caps input at
 * 32 characters. On the button, a non-empty nickname is validated and trimmed, then sent through
 * the shared connection on a background task. A non-null response pushes a ResultPage and
 * broadcasts the nickname, and that ResultPage's EDIT_ACCOUNT message later removes this page from
 * the stack.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetAccountNicknamePage : ContentPage
    {
        public AccountEntity EditAccount { get; set; }

        /// <summary>
        /// Taken from PrinoMex.Current when the page is created, and used for every update call on
        /// this page.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        private Color _underLineColor;
        /// <summary>
        /// Underline colour of the nickname entry: gray at rest, yellow while focused, red after
        /// failed validation.
        /// </summary>
        public Color UnderLineColor
        {
            get
            {
                return _underLineColor;
            }
            set
            {
                _underLineColor = value;
                OnPropertyChanged("UnderLineColor");
            }
        }

        private string _nickname;
        /// <summary>
        /// Bound to the entry text, and stays null when the account had no nickname and nothing has
        /// been typed.
        /// </summary>
        public string Nickname
        {
            get
            {
                return _nickname;
            }
            set
            {
                _nickname = value;
                OnPropertyChanged("Nickname");
            }
        }

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        public SetAccountNicknamePage(AccountEntity account)
        {
            EditAccount = account;
            // With no stored nickname, the heading falls back to the derived account type.
            // Otherwise the nickname is shown and pre-filled into the entry.
            if (string.IsNullOrEmpty(EditAccount.AccNickName))
            {
                EditAccount.DisplayAccountType = AccountUtils.GetDisplayAccountType(account);
            }
            else
            {
                EditAccount.DisplayAccountType = EditAccount.AccNickName;
                Nickname = EditAccount.AccNickName;
            }
            SetValue(NavigationPage.HasNavigationBarProperty, false);
            UnderLineColor = (Color)Application.Current.Resources["GrayColor"];
            InitializeComponent();
            // Because the page is its own binding context, each setter's OnPropertyChanged
            // refreshes the view.
            BindingContext = this;
            // Runs once: when ResultPage reports EDIT_ACCOUNT, this page is removed from the
            // navigation stack so going back skips it, and the handler unsubscribes itself.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT.ToString(), sender =>
            {
                Navigation.RemovePage(this);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT.ToString());
            });
        }

        public void OnFocused(object sender, FocusEventArgs args)
        {
            UnderLineColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
        }
        /// <summary>
        /// Tapping the entry area moves focus into the entry and highlights the underline straight
        /// away.
        /// </summary>
        public void OnEntryTapped(object sender, EventArgs args)
        {
            AddNicknameEntry.Focus();
            UnderLineColor = (Color)Application.Current.Resources["SunflowerYellowColor"];
        }
        public void OnUnFocused(object sender, FocusEventArgs args)
        {
            UnderLineColor = (Color)Application.Current.Resources["GrayColor"];
        }

        private void OnTextChanged(object sender, EventArgs args)
        {
            // Matches the upper bound of the validation pattern. For a 35-character entry,
            // Remove(32) keeps the first 32 characters and drops the last 3.
            int maxLength = 32;
            if (Nickname.Length > maxLength)
            {
                Nickname = Nickname.Remove(maxLength);
            }
        }

        private void OnButtonClicked(object sender, EventArgs args)
        {
            // An empty nickname skips validation and is sent as is, either null or empty.
            if (String.IsNullOrEmpty(Nickname))
            {
                String custid = "";
                FullWaitingSign.ShowWaitingSign(this);
                // The request runs off the UI thread, and only navigation and alerts are
                // marshalled back to the main thread.
                Task.Run(async () =>
                {
                    var responseLoan = await connection.UpdateCustAccount(custid, EditAccount.AccID.ToString(), Nickname, 1);
                    var response = responseLoan;

                    FullWaitingSign.RemoveWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null response is treated as a connection failure. Otherwise ResultPage
                        // is pushed first, and then the nickname is broadcast under
                        // ManageAccountMenu, with null sent as an empty string.
                        if (response != null)
                        {
                            await Navigation.PushAsync(new ResultPage(response, EditAccount, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT, false));
                            MessagingCenter.Send<string>(this.Nickname ?? "", "ManageAccountMenu");
                        }
                        else
                        {
                            await DisplayAlert(null, "Connection fail", NewLoanResources.loan_ok);
                        }
                    });
                });
            }
            else
            {
                // Validation runs on the untrimmed text and trimming comes after. For example, "
                // Car 1  " (9 characters) passes because spaces are allowed, and it is sent as
                // "Car 1".
                if (IsValidNickName(Nickname))
                {
                    Nickname = Nickname.Trim();
                    String custid = "";
                    FullWaitingSign.ShowWaitingSign(this);
                    Task.Run(async () =>
                    {
                        var responseLoan = await connection.UpdateCustAccount(custid, EditAccount.AccID.ToString(), Nickname, 1);
                        var response = responseLoan;

                        FullWaitingSign.RemoveWaitingSign(this);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (response != null)
                            {
                                await Navigation.PushAsync(new ResultPage(response, EditAccount, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT, false));
                                MessagingCenter.Send<string>(this.Nickname.Trim(), "ManageAccountMenu");
                            }
                            else
                            {
                                await DisplayAlert(null, "Connection fail", NewLoanResources.loan_ok);
                            }
                        });
                    });
                }
                else
                {
                    // On invalid input the underline turns red, an alert is shown, and nothing is
                    // sent.
                    UnderLineColor = (Color)Application.Current.Resources["RedColor"];
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(null, NewLoanResources.invalid_account_nickname, StringResources.button_ok);
                    });
                }
            }
        }

        private bool IsValidNickName(string NickName)
        {
            // Matches the whole string: 1 to 32 characters, each an ASCII letter, digit,
            // underscore, space or one from the extra range in the pattern. Characters such as "-"
            // or "." fail.
            return Regex.IsMatch(NickName, "^[a-zA-Z0-9ก-์_ ]{1,32}$");
        }
    }
}
