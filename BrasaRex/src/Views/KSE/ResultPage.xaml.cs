/*
 * Shows the outcome of a KSE apply or register action. The constructor reads the given EAppEntity
 * and sets IsSuccess plus either a success description or the entity's error message, then binds
 * the page to itself so the XAML reads these properties. The Done button notifies DoneClicked
 * subscribers and then pops the page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPage : ContentPage
    {
        private bool _isSucces;
        private string _errorText;
        private string _registerDescription;

        /// <summary>
        /// Raised from the Done handler before the page pops itself, so subscribers get the click
        /// first.
        /// </summary>
        public event EventHandler DoneClicked;
        private bool _isRegister;

        public bool IsSuccess
        {
            get => _isSucces;
            set
            {
                _isSucces = value;
                OnPropertyChanged(nameof(IsSuccess));
            }
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                OnPropertyChanged(nameof(ErrorText));
            }
        }
        public string RegisterDescription
        {
            get => _registerDescription;
            set
            {
                _registerDescription = value;
                OnPropertyChanged(nameof(RegisterDescription));
            }
        }

        private EAppEntity _result;

        public ResultPage(EAppEntity result, bool isRegister)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            var registerSuccessString = KSEResources.kse_apply_successful;
            var registerDescription = KSEResources.kse_register_successful_description;
            this._result = result;
            this._isRegister = isRegister;
            // On success the text depends on the flag: register gets the register description,
            // otherwise the apply-success string, and ErrorText stays null.
            if (!result.IsError())
            {
                this.IsSuccess = true;

                if (this._isRegister)
                {
                    this.RegisterDescription = registerDescription;
                }
                else
                {
                    this.RegisterDescription = registerSuccessString;
                }
            }
            else
            {
                // On error only ErrorText is set, so RegisterDescription stays null.
                this.IsSuccess = false;
                this.ErrorText = result.ErrorMessage;
            }

            // Assigned last, so bindings pick up the values already set above.
            this.BindingContext = this;
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // The null-conditional call lets the page still pop when nothing has subscribed.
            this.DoneClicked?.Invoke(this, e);
            NavigationUtils.PopPage(this);
        }
    }
}
