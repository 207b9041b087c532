/*
 * Collects an account number, citizen ID and birth date for a temporary-password request, and
 * binds the page to itself so that each setter re-checks whether the Next button is enabled.
 * Tapping Next validates the three fields in order and stops at the first failure with an alert.
 * If all pass, it calls the connection's RequestNewTempPassword. A null or error response is shown
 * as a dialog, and a success pushes a result page, all under a full-screen waiting sign. A
 * "request-temp-password" message removes this page from the navigation stack.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utils;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Loan.LoanManageAccount;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.RequestTemp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestTempPage : ContentPage
    {
        /// <summary>
        /// Shared connection captured once when the page is constructed; its CustomerID is sent
        /// with every request.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        private string accountNo;
        public string AccountNo
        {
            get => accountNo;
            set
            {
                // GetMaskText receives the previous value, the new input, a digits-only filter and
                // the "XXX-X-XXXXX-X" pattern, so the stored text may carry dashes that are
                // removed again before validation and sending.
                accountNo = Register.RegisterHelper.GetMaskText(accountNo, value, (ch) => ch >= '0' && ch <= '9', "XXX-X-XXXXX-X");
                UpdatePropertyAndNextButton();
            }
        }

        private DateTime? dateOfBirth;
        public DateTime? DateOfBirth
        {
            get => dateOfBirth;
            set
            {
                dateOfBirth = value;
                UpdatePropertyAndNextButton();
            }
        }

        private string dateOfBirthText;
        public string DateOfBirthText
        {
            get => dateOfBirthText;
            set
            {
                dateOfBirthText = value;
                UpdatePropertyAndNextButton();
            }
        }

        private string citizenID;
        public string CitizenID
        {
            get => citizenID;
            set
            {
                // Same masking as AccountNo, but letters are accepted too and the 13-slot pattern
                // has no separators.
                citizenID = Register.RegisterHelper.GetMaskText(citizenID, value, (ch) => (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z'), "XXXXXXXXXXXXX");
                UpdatePropertyAndNextButton();
            }
        }

        private bool isNextButtonEnabled;
        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled;
            set
            {
                isNextButtonEnabled = value;
                OnPropertyChanged();
            }
        }

        public RequestTempPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                // Any sender publishing this message removes the page from the navigation stack,
                // whether or not it is currently on top.
                MessagingCenter.Subscribe<object>(this, "request-temp-password", (s) =>
                {
                    Navigation.RemovePage(this);
                });
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.FirePageView("RequestTempPasswordLanding", "RequestTempPassword", new string[] { "RequestTempPassword" });
        }

        /// <summary>
        /// CallerMemberName supplies the calling setter's name, so each setter raises change
        /// notification for its own property before the button state is recomputed.
        /// </summary>
        private void UpdatePropertyAndNextButton([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
            UpdateNextButton();
        }

        private void UpdateNextButton()
        {
            // Enabled only when all three text fields hold non-whitespace text; the nullable
            // DateOfBirth value is not consulted here, only DateOfBirthText.
            var isEnable = !(AccountNo.IsNullOrWhiteSpace() ||
                DateOfBirthText.IsNullOrWhiteSpace() ||
                CitizenID.IsNullOrWhiteSpace());
            IsNextButtonEnabled = isEnable;
        }

        async public void CloseButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        public void NextButton_Clicked(object sender, EventArgs e)
        {
            VerifyProfilePassword(sender, e);
        }

        async public void VerifyProfilePassword(object sender, EventArgs e)
        {
            // The sign is removed at the end on every path that returns normally, including when
            // validation fails and no request is sent.
            FullWaitingSign.ShowWaitingSign(this);
            if (ValidateInput())
            {
                // The account number goes without its dashes, while the citizen ID and the birth
                // date text are sent as stored.
                var response = await connection.RequestNewTempPassword(connection.CustomerID, AccountNo.RemoveChar('-'), CitizenID, DateOfBirthText);

                if (response == null)
                {
                    await DisplayAlert("Error", "Service Error.", StringResources.button_ok);
                }
                else if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                }
                else
                {
                    ImageSource img = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigPIN.png");
                    string text = UserProfileResources.RequestTemp_label_reset_success_online_titile;
                    string detail = UserProfileResources.RequestTemp_label_reset_success_online_detail;
                    ResultAppFromPage resultAppFromPage = new ResultAppFromPage(response, text, detail, img, "", "", new ResultPageCallback(), false);
                    resultAppFromPage.Saved = true;
                    await Navigation.PushAsync(resultAppFromPage);
                }
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private bool ValidateInput()
        {
            // Because && short-circuits, only the first failing check shows an alert; for example,
            // a short account number hides any citizen ID problem.
            return IsValidAccount() && IsValidDateOfBirth() && IsValidCitizenID();
        }

        private bool IsValidAccount()
        {
            // With dashes removed, "123-4-56789-0" gives ten characters and passes, while a partly
            // typed "123-4-5" gives five and fails.
            if (AccountNo.RemoveChar('-').Length < 10)
            {
                ShowValidationError(UserProfileResources.RequestTemp_validate_accountno);
                return false;
            }

            return true;
        }

        private bool IsValidDateOfBirth()
        {
            // Checks the DateTime value rather than DateOfBirthText, and turns the picker's line
            // red before alerting.
            if (!dateOfBirth.HasValue)
            {
                DatePickerDateOfBirth.ModeLineColor = ColorLineEntry.Red;
                ShowValidationError(RegisterResources.Error_BirthdayValid);
                return false;
            }

            return true;
        }

        private bool IsValidCitizenID()
        {
            // Requires at least 8 of the 13 characters the mask allows.
            if (CitizenID.Length < 8)
            {
                ShowValidationError(UserProfileResources.RequestTemp_validate_citizenid);
                return false;
            }

            return true;
        }

        private void ShowValidationError(string errorMessage)
        {
            // The alert task is not awaited, so the validator returns false at once while the
            // dialog is still showing.
            DisplayAlert("", errorMessage, RegisterResources.OK);

        }
    }
}
