/*
 * Handles username and password login for the DirectPay flow, then routes the user by the customer
 * record the server returns. Both fields carry a not-empty rule, and a change to either value
 * raises a change notification for NextCommand so the button's enabled state is checked again.
 * NextExecute validates, logs in, and checks the customer with the mobile number and DirectPay
 * token. It stores the result in the shared DirectPayEntity, then opens either the terms page or
 * the account registration page. Cancel closes the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Validations;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.DirectPay
{
    public class DirectPayLoginViewModel : ViewModels.Base.ViewModelBase
    {
        private ValidatableObject _userName;

        public ValidatableObject UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        private ValidatableObject _password;

        public ValidatableObject Password
        {
            get
            {
                return _password;
            }

            set
            {
                _password = value;
                OnPropertyChanged(nameof(Password));
            }
        }

        public DirectPayLoginViewModel() : base(null)
        {
            this.NextButtonTitle = MakeAPayResources.login_button_login;
            this.PreviousButtonTitle = MakeAPayResources.button_Cancel;
            this.UserName = new ValidatableObject();
            this.Password = new ValidatableObject();
            // Each field gets one rule; its message becomes the field's first error when the value
            // is null or empty.
            UserName.Validations.Add(new IsNotNullOrEmptyRule
            {
                ValidationMessage = Resources.MakeAPayResources.MakeAPay_Username_Invalid
            });
            Password.Validations.Add(new IsNotNullOrEmptyRule
            {
                ValidationMessage = Resources.MakeAPayResources.MakeAPay_Password_Invalid
            });
            // Only "Value" changes matter here; they make the view query CanNextExecute again
            // through the NextCommand notification.
            UserName.PropertyChanged += ValidatableObjectPropertyChanged;
            Password.PropertyChanged += ValidatableObjectPropertyChanged;
        }

        private void ValidatableObjectPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
                this.OnPropertyChanged("NextCommand");
        }

        /// <summary>
        /// ValidateData returns true when there are errors, so the result is negated: the button is
        /// enabled only when both fields pass.
        /// </summary>
        public override bool CanNextExecute()
        {
            return !ValidateData(ignoreValidate: true);
        }

        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Returns true when at least one field fails. The list collects the first error of each
        /// failing field but is only checked for being non-empty. Validate is awaited through
        /// .Result, so it blocks the calling thread until each check finishes.
        /// </summary>
        public bool ValidateData(bool ignoreValidate = false)
        {
            var list = new List<string>();
            if (!UserName.Validate(ignoreValidate).Result)
            {
                list.Add(UserName.Errors.FirstOrDefault());
            }

            if (!Password.Validate(ignoreValidate).Result)
            {
                list.Add(Password.Errors.FirstOrDefault());
            }

            return list.Any();
        }

        public override async void NextExecute()
        {
            try
            {
                // Uses ignoreValidate false, unlike CanNextExecute; true here means errors were
                // found, so login is not attempted.
                if (this.ValidateData(false))
                    return;

                this.IsBusy = true;
                // When login returns false nothing further happens here, and the finally block
                // clears IsBusy.
                if (await LoginLogoutUtils.LoginMakeAPay(UserName.Value.ToString(), Password.Value.ToString(), LoginBy.Button, LoginType.PASS, "DirectPay-Button" , true, true))
                {
                    var entity = await PrinoMex.Current.Connection.CheckCustomerDRPExists(PrinoMex.Current.MobileNo,PrinoMex.Current.DirectPayTokenId);
                    if (entity.IsError())
                    {
                        await ErrorUtils.DirectPayShowUnsuccessPage("failure", entity.ErrorCode, entity.ErrorMessage, Resources.MakeAPayResources.directpay_error_title,
                            false, false, false);
                        return;
                    }

                    PrinoMex.Current.DirectPayEntity = entity;
                    // A customer who has not accepted the terms goes to the terms page with the
                    // DirectPay subtype and the entity; everyone else goes straight to account
                    // registration.
                    if (!entity.IsAcceptTC)
                    {
                        await NavigationUtils.NavigateToAsync<Views.DirectPay.DirectPayTermAndConditionsPage, DirectPayTermAndConditionsViewModel>(
                            new System.Collections.Generic.Dictionary<string, object>
                            {
                                {
                                    DirectPayParam.SUBTYPE, 
                                    SubTypeTermandConditions.DirectPay
                                },
                                {
                                    DirectPayParam.ENTITY,
                                    entity
                                }
                            });
                        return;
                    }
                    
                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new Views.DirectPay.DirectPayRegisterAccount());   
                }
            }
            catch (Exception exception)
            {
                // IsBusy is cleared before the error dialog is awaited, so the busy indicator is
                // gone while the dialog shows; finally clears it again on every path.
                this.IsBusy = false;
                await ErrorUtils.ShowErrorDialog(Xamarin.Forms.Application.Current.MainPage, exception);
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        public override void PreviousExecute()
        {
            base.PreviousExecute();
            // Cancelling login ends the app instead of returning to an earlier page.
            PrinoMex.Current.CloseApp();
        }
    }
}
