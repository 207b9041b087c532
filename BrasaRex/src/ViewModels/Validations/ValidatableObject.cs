/*
 * Bindable holder for a value and its validation rules. Callers add rules to Validations, set
 * Value, then call Validate, which runs every rule in order, gathers the messages of the failed
 * rules into Errors and sets IsValid to whether none failed. A new instance counts as valid with
 * no errors until Validate runs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using System;
using Xamarin.Essentials;
using BrasaRex.DTO;
using BrasaRex.DTO.Transfer;
using BrasaRex.Models.DTO;
using BrasaRex.Properties;
using BrasaRex.Resources;
using BrasaRex.Services.Network.NHTTP;
using BrasaRex.Services.Strings;
using BrasaRex.ViewModels.Finance.TransferFromFavorite;
using BrasaRex.ViewModels.Popups;
using BrasaRex.Views.CustomControls;
using BrasaRex.Views.Finance;
using BrasaRex.Views.Parameters;
using BrasaRex.Views.Register;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.Biometrics;
using BrasaRex.Views.UserProfile.ChangePassword;
using BrasaRex.Views.UserProfile.LoginSecurity;
using BrasaRex.Views.UserProfile.PinCode;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.Validations
{
    public class ValidatableObject : ExtendedBindableObject, IValidity
    {
        private readonly List<IValidationRule> _validations;

        private List<string> _errors;
        public List<IValidationRule> Validations => _validations;

        public List<string> Errors
        {
            get { return _errors; }
            set
            {
                _errors = value;
                RaisePropertyChanged(() => Errors);
            }
        }

        private object _value;
        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        private bool _isValid;
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public ValidatableObject()
        {
            _isValid = true;
            _errors = new List<string>();
            _validations = new List<IValidationRule>();
        }

        public async Task<bool> Validate(bool ignoreValidate = false)
        {
            // Empties the current list in place before it is replaced, so anything still holding
            // the old list sees it empty.
            Errors.Clear();

            var errors = new List<string>();
            // Each rule is awaited one after another and all of them run, even after a failure;
            // two failing rules give two messages in rule order.
            foreach (var v in _validations)
            {
                if (!(await v.Check(Value)))
                {
                    errors.Add(v.ValidationMessage);
                }
            }

            // Assigning a new list through the setter raises the Errors change notice.
            Errors = errors.ToList();

            // With ignoreValidate the backing field changes without an IsValid notice, so the
            // result is computed and returned but bindings are not told.
            if (ignoreValidate == true){
                _isValid = !Errors.Any();
            }
            else
            {
                IsValid = !Errors.Any();
            }
            
            // Returns the value just computed on both paths; with no rules, Errors is empty and
            // the result is true.
            return IsValid;
        }

    }
}
