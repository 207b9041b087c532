/*
 * Bindable form field holding a value of type T with visibility flags, input state, an optional
 * input mask and validators. Writing Value runs the mask when a string field has both mask
 * settings; otherwise it stores the value and moves PropertyChanged forwarding from the old
 * BindableObject value to the new one. Validation runs the validators against Value. On failure it
 * can flag the field through ShowErrorCommand, a red line and an alert, and ClearValidationError
 * undoes the flag.
 */
using BrasaRex.Resources;
using BrasaRex.ViewModels.AccountInfo.Validation;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Register;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.AccountInfo
{
    public class AccountInfoItem<T> : ExtendedBindableObject
    {
        private bool isEnableInput = true;
        private T value;
        private bool isVisible;
        private bool isVisibleUpper;
        private bool isVisibleLower;
        private ColorLineEntry modeLineColor;
        private Predicate<char> maskPredicate;
        private string maskPattern;

        /// <summary>
        /// Value types and strings start at default, which is null for string. Other types get a
        /// new instance from Activator.CreateInstance, which needs a public parameterless
        /// constructor. The assignment goes through the Value setter, so a BindableObject instance
        /// is subscribed from the start.
        /// </summary>
        public AccountInfoItem()
        {
            if (IsValueTypeOrString())
            {
                Value = default;
            }
            else
            {
                Value = Activator.CreateInstance<T>();
            }
        }

        public T Value
        {
            get => value;
            set
            {
                if (IsMaskingEnable())
                {
                    UpdateMaskedProperty(ref this.value, value, maskPredicate, maskPattern);
                    return;
                }
                // Unsubscribe from the outgoing value before replacing it; otherwise the old
                // object would keep raising change events on this item.
                SetValuePropertyChangedEventSubscription(false);
                SetProperty(ref this.value, value);
                // For example, with T as AccountInfoDate, setting Value.Text later also raises
                // Text on this item, because ValuePropertyChanged re-raises the child's property
                // name unchanged.
                SetValuePropertyChangedEventSubscription(true);
            }
        }

        public bool IsVisible
        {
            get => isVisible;
            set => SetProperty(ref isVisible, value);
        }

        public bool IsVisibleUpper
        {
            get => isVisibleUpper;
            set => SetProperty(ref isVisibleUpper, value);
        }

        public bool IsVisibleLower
        {
            get => isVisibleLower;
            set => SetProperty(ref isVisibleLower, value);
        }

        public bool IsEnableInput
        {
            get => isEnableInput;
            set => SetProperty(ref isEnableInput, value);
        }

        public Predicate<char> MaskPredicate
        {
            get => maskPredicate;
            set
            {
                // Throws NotSupportedException before assigning when T is not string, so a mask
                // can only be attached to string fields.
                CheckCanEnableMask();
                maskPredicate = value;
            }
        }

        public string MaskPattern
        {
            get => maskPattern;
            set
            {
                CheckCanEnableMask();
                maskPattern = value;
            }
        }

        public AccountInfoItemValidator<T> RequiredValidator { get; set; }
        public List<AccountInfoItemValidator<T>> DataValidators { get; set; }
        public ICommand ShowErrorCommand { get; set; }
        public ColorLineEntry ModeLineColor
        {
            get => modeLineColor;
            set => SetProperty(ref modeLineColor, value);
        }

        public async System.Threading.Tasks.Task<bool> ValidateRequiredField(Page page, bool alert = false)
        {
            // A null RequiredValidator counts as valid. alert defaults to false here, so a failing
            // required check only returns false unless the caller asks for the alert.
            return await IsValid(RequiredValidator, page, alert);
        }

        public async System.Threading.Tasks.Task<bool> ValidateData(Page page, bool alert = true)
        {
            if (DataValidators == null)
            {
                return true;
            }
            // Validators run in list order and the loop returns at the first failure, so at most
            // one alert is shown per call.
            foreach (AccountInfoItemValidator<T> item in DataValidators)
            {
                if (!await IsValid(item, page, alert))
                {
                    return false;
                }
            }
            return true;
        }

        public void ClearValidationError()
        {
            ShowErrorCommand?.Execute(false);
            ModeLineColor = ColorLineEntry.Gray;
        }

        private async System.Threading.Tasks.Task<bool> IsValid(AccountInfoItemValidator<T> validator, Page page, bool alert = false)
        {
            // A non-null validator must carry a Predicate, because it is invoked directly on the
            // current Value.
            if (validator == null || validator.Predicate(Value))
            {
                return true;
            }

            if (alert)
            {
                await ShowValidationError(page, validator);                
            }

            return false;
        }

        private System.Threading.Tasks.Task ShowValidationError(Page page, AccountInfoItemValidator<T> validator)
        {
            ShowErrorCommand?.Execute(true);
            ModeLineColor = ColorLineEntry.Red;
            // The alert has an empty title, the validator's ErrorMessage as its body and a
            // localized OK button. page must be non-null whenever an alert is requested.
            return page.DisplayAlert("", validator.ErrorMessage, RegisterResources.OK);
        }

        private static bool IsValueTypeOrString()
        {
            return typeof(T).GetTypeInfo().IsValueType || typeof(T) == typeof(string);
        }

        private void CheckCanEnableMask()
        {
            if (typeof(T) != typeof(string))
            {
                throw new NotSupportedException($"{nameof(AccountInfoItem<string>)} value type must be string to enable masking!");
            }
        }

        private bool IsMaskingEnable()
        {
            // Masking is active only when both a non-blank pattern and a character predicate are
            // set; setting just one leaves the plain path in use.
            return !MaskPattern.IsNullOrWhiteSpace() && maskPredicate != null;
        }

        private void UpdateMaskedProperty(ref T storage, T value, Predicate<char> predicate, string maskPattern, [CallerMemberName] string propertyName = null)
        {
            // The stored text and the new text go to RegisterHelper.GetMaskText with 'X' and true,
            // and the result is converted back to T, which is string here. propertyName resolves
            // to Value because the Value setter calls this method.
            T maskedValue = (T)Convert.ChangeType(RegisterHelper.GetMaskText(storage as string, value as string, predicate, maskPattern, 'X', true), typeof(T));
            SetProperty(ref storage, maskedValue, propertyName);
        }

        private void SetValuePropertyChangedEventSubscription(bool enableSubscription)
        {
            // Only BindableObject values can forward changes; value types, strings and null return
            // early.
            if (IsValueTypeOrString() || !(Value is BindableObject))
            {
                return;
            }
            BindableObject bindableObject = Value as BindableObject;
            if (enableSubscription)
            {
                bindableObject.PropertyChanged += ValuePropertyChanged;
            }
            else
            {
                bindableObject.PropertyChanged -= ValuePropertyChanged;
            }
        }

        private void ValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
    }
}
