/*
 * Drives a login screen that takes an account number and a temporary password. The two bound
 * properties refresh the Next button after each edit. On Next, a background task first rejects
 * account numbers that start with a configured user prefix, then checks minimum lengths, and only
 * then hands both values to the temporary-password login. The prefix config is fetched once in the
 * background at construction and cached; if that fetch failed, ValidateUserPrefix fetches it again
 * on each click.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Register;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginTempPasswordPage : ContentPage
    {
        /// <summary>
        /// Holds the value after masking by the AccountNoTemp setter, not the raw input.
        /// </summary>
        private string accountNoTemp;
        private string passwordTemp;
        private bool isNextButtonEnabled;
        /// <summary>
        /// Stays null until a fetch succeeds; ValidateUserPrefix reads it and fills it.
        /// </summary>
        private DTO.SystemConfigEntity cachedUserPrefixConfig;

        public LoginTempPasswordPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Prefetches the prefix config off the UI thread so the first Next tap can usually
            // skip the fetch; a failed or error result leaves the cache null.
            Task.Run(async () =>
            {
                DTO.SystemConfigEntity config = await GetUserPrefixConfig();
                if (config != null && !config.IsError())
                {
                    cachedUserPrefixConfig = config;
                }
            });
            // Makes the page its own binding source, so the XAML binds to the properties below.
            BindingContext = this;
        }

        public bool IsNextButtonEnabled
        {
            get { return isNextButtonEnabled; }
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        public string AccountNoTemp
        {
            get { return accountNoTemp; }
            set
            {
                // Passes the previous and new values to the mask helper with a digit-only filter
                // and the pattern "XXX-X-XXXXX-X", where 'X' marks a placeholder.
                accountNoTemp = RegisterHelper.GetMaskText(accountNoTemp, value, ch => ch >= '0' && ch <= '9', "XXX-X-XXXXX-X", 'X', true);
                UpdatePropertyAndNextButton();
            }
        }

        public string PasswordTemp
        {
            get { return passwordTemp; }
            set
            {
                passwordTemp = value;
                UpdatePropertyAndNextButton();
            }
        }

        protected override void OnAppearing()
        {
            RegisterAnalyticHelper.PostPageLoginTempPassword();
        }

        /// <summary>
        /// CallerMemberName fills in "AccountNoTemp" or "PasswordTemp" from the calling setter, so
        /// each raises its own change notice.
        /// </summary>
        private void UpdatePropertyAndNextButton([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
            UpdateNextButton();
        }

        private void UpdateNextButton()
        {
            // The button is enabled only when both fields hold non-blank text; the length rule is
            // checked later, on click.
            var hasEmptyData = AccountNoTemp.IsNullOrWhiteSpace() || PasswordTemp.IsNullOrWhiteSpace();
            IsNextButtonEnabled = !hasEmptyData;
        }

        private async void CloseButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        public void NextButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            // Disabling the tapped button blocks repeat taps while the background work runs.
            var button = (Button)sender;
            button.IsEnabled = false;

            Task.Run(async () =>
            {
                try
                {
                    // Check user login prefix error
                    var resultValidatePrefix = await ValidateUserPrefix(AccountNoTemp);
                    // The prefix check runs first, so a prefixed account is rejected before its
                    // length or password is checked.
                    if (resultValidatePrefix.IsError())
                    {
                        await this.SafeShowErrorDialog(resultValidatePrefix);
                    }
                    else if (ValidateInput())
                    {
                        // Validate ok
                        await LoginLogoutUtils.LogInTempPwd(this, AccountNoTemp, PasswordTemp);
                    }
                    else
                    {
                        // Validate fail
                        var message = LoginResources.validate_username_password_error;
                        await this.SafeDisplayAlert("", message, StringResources.button_ok);
                    }

                }
                catch (Exception)
                {
                }
                finally
                {
                    // Re-enabling goes through the main thread because this finally block runs on
                    // a pool thread; it also runs after a swallowed exception.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            button.IsEnabled = true;
                        }
                        catch (Exception)
                        {
                        }
                    });
                }
            });

            //Remove waiting view on UI thread
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private bool ValidateInput()
        {
            // Length counts the whole stored account string, including any characters the mask
            // inserts, so both values need six or more characters.
            return (!AccountNoTemp.IsNullOrEmpty() && AccountNoTemp.Length >= 6 && !PasswordTemp.IsNullOrEmpty() && PasswordTemp.Length >= 6);
        }

        private async Task<DTO.ResultEntity> ValidateUserPrefix(string userID)
        {
            // Load config only if not cached yet
            DTO.SystemConfigEntity config = cachedUserPrefixConfig;
            // Fetches again only when the constructor prefetch has not succeeded yet.
            if (config == null)
            {
                // Get user prefix config
                config = await GetUserPrefixConfig();
                if (config != null && !config.IsError())
                {
                    cachedUserPrefixConfig = config;
                }
            }
            // Check if can not get config then return error
            if (config == null || config.IsError())
            {
                // Return result error
                return new DTO.ResultEntity
                {
                    Result = false,
                    ErrorMessage = ErrorUtils.GetUnexpectedErrorMessage(null),
                };
            }
            // Both sides are trimmed before comparing; e.g. prefix "999" with account
            // "999-1-23456-7" is rejected, while an empty prefix lets every account through.
            string currentUserID = userID.GetValueOrDefault("").Trim();
            string userPrefix = config.ConfigValue.GetValueOrDefault("").Trim();
            // Check if user id start with prefix then return error
            if (userPrefix != "" && currentUserID.StartsWith(userPrefix))
            {
                var errorCode = "X14";
                return new DTO.ResultEntity
                {
                    Result = false,
                    ErrorCode = errorCode,
                    ErrorMessage = StringResources.error_message_not_allow_generated_user_login + " (" + errorCode + ")",
                };
            }
            // Return result ok
            return new DTO.ResultEntity
            {
                Result = true
            };
        }

        private async Task<DTO.SystemConfigEntity> GetUserPrefixConfig()
        {
            return await PrinoMex.Current.Connection.GetConfigByConfigName("SYROREL", "USER_PREFIX");
        }
    }
}
