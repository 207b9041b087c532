/*
 * Backs the first registration page, where the user picks a product and enters account details.
 * Each product index maps to one verify callback in a fixed array. That callback decides the
 * visible fields, the placeholder, whether Next is enabled, validation, the service call and
 * result handling. Changing the index swaps the callback and resets the form. Next then runs
 * validate, verify and handle in that order.
 */
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Views.Register;
using System.Linq;
using System.Runtime.CompilerServices;
using BrasaRex.Annotations;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.CreditCardInfo;
using BrasaRex.ViewModels.Register;
using BrasaRex.ViewModels.Register.Callback;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.Register
{
    public class RegisterViewModel : ViewModelBase
    {
        private string accountNoPlaceHolder;
        private int productSelectedIndex;

        private IVerifyRegisterCallback callback;
        private readonly IVerifyRegisterCallback[] callbacks;

        /// <summary>
        /// The order of these labels must match the callbacks array, because the picker index
        /// selects the callback.
        /// </summary>
        public List<string> ProductList { get; set; } = new List<string>
        {
            RegisterResources.product_register_debit,
            RegisterResources.product_register_dalviro_account,
            RegisterResources.product_register_credit_card,
            RegisterResources.product_register_dalviro_auto,
        };

        public string AccountNoPlaceHolder
        {
            get => accountNoPlaceHolder;
            set => SetProperty(ref accountNoPlaceHolder, value);
        }

        public int ProductSelectedIndex
        {
            get => productSelectedIndex;
            set
            {
                // Setting the same index again does nothing, so the form is not cleared.
                if (value != productSelectedIndex)
                {
                    SetProperty(ref productSelectedIndex, value);
                    UpdateSelectedProduct();
                }
            }
        }

        public AccountInfoViewModel AccountInfo { get; set; } = new AccountInfoViewModel();

        public RegisterViewModel()
        {
            // Any change in the account fields rechecks whether Next can run.
            this.AccountInfo.PropertyChanged += (sender, e) => RefreshCanNextExecute();
            callbacks = new IVerifyRegisterCallback[]
            {
                new DebitVerifyRegisterCallback(),
                new CASAWOCardVerifyRegisterCallback(),
                new CreditCardVerifyRegisterCallback(),
                new BELNERIOVerifyRegisterCallback(),
            };
            // Runs once with index 0, so a callback is set before CanNextExecute or NextExecute
            // use it.
            UpdateSelectedProduct();
        }

        public override void AppearingExecute()
        {
            RegisterAnalyticHelper.PostPageProductType();
            // The product-type analytic for the initial choice is posted only on the first
            // appearance. Later changes post it from UpdateSelectedProduct.
            if (IsFirstTimeAppearing)
            {
                IsFirstTimeAppearing = false;
                PostChangeProductTypeAnalytic();
            }
        }

        public override async void NextExecute()
        {
            if (IsBusy) return;
            IsBusy = true;

            // Show Popup
            FullWaitingSign.ShowWaitingSign(Page);
            try
            {
                // Verification is called only after validation passes, and the result handler
                // receives whatever it returns, including null.
                var isValid = await this.callback.ValidateData(this.AccountInfo, Page);
                if (isValid)
                {
                    CustInfoBusEntity custInfo = await this.callback.CallServiceVerify(this.AccountInfo);

                    await callback.HandleServiceVerifyResult(custInfo, Page);
                }
            }
            catch (Exception) { }

            // Hide Popup
            FullWaitingSign.RemoveWaitingSign(Page);
            IsBusy = false;
        }

        public override bool CanNextExecute()
        {
            return this.callback.HasNoEmptyRequiredField(this.AccountInfo, Page);
        }

        private void RefreshCanNextExecute() => OnPropertyChanged(nameof(NextCommand));

        private void UpdateSelectedProduct()
        {
            // Example: with four callbacks, index 4 keeps the previous callback, but the form is
            // still reset below.
            if (this.callbacks.Length > this.productSelectedIndex)
            {
                this.callback = this.callbacks[this.productSelectedIndex];
                // Before the first appearance the change analytic is skipped, because
                // AppearingExecute posts it then.
                if (IsAlreadyPostPageViewAnalytic())
                {
                    PostChangeProductTypeAnalytic();
                }
            }
            UpdatePageControl();
        }

        private void UpdatePageControl()
        {   
            // Everything is hidden and cleared first, then the callback shows its own fields, so
            // fields from the previous product do not stay visible.
            this.AccountInfo.HideAll();
            this.AccountInfo.ClearUnshareableData();
            this.AccountInfo.ClearValidationError();
            callback.ConfigurePlaceHolder(this);
            callback.ConfigureVisibility(this.AccountInfo);
            RefreshCanNextExecute();
        }
        private bool IsAlreadyPostPageViewAnalytic()
        {
            return !IsFirstTimeAppearing;
        }

        private void PostChangeProductTypeAnalytic()
        {
            // Falls back to the first callback if none is set yet.
            RegisterAnalyticHelper.PostElementProductTypeChanged((this.callback ?? this.callbacks.First()).RegisterType);
        }
    }
}
