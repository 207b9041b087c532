/*
 * Lets the user send the request file for a loan reference number to an email address. The
 * constructor stores the reference, fills the title, button text and any known email, then binds
 * the page to itself. Typing in the entry enables the button. A click checks the address, calls
 * SendMail with the reference and email, shows the result page and then calls RemovePage for five
 * page types.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterRequestFileByEmail : ContentPage
    {
        string _textTitle;
        string _buttonText;
        /// <summary>
        /// Bound to the button; set only by the entry's text-changed handler and false until the
        /// first non-empty text.
        /// </summary>
        bool _isButtonEnable;
        string _email;
        string _refNo;

        public string TextTitle
        {
            get => _textTitle;
            set
            {
                _textTitle = value;
                OnPropertyChanged("TextTitle");
            }
        }
        public string ButtonText
        {
            get => _buttonText;
            set
            {
                _buttonText = value;
                OnPropertyChanged("ButtonText");
            }
        }
        public bool IsButtonEnable
        {
            get => _isButtonEnable;
            set
            {
                _isButtonEnable = value;
                OnPropertyChanged("IsButtonEnable");
            }
        }
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        public DigitalLendingOfRegisterRequestFileByEmail(string refNo)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _refNo = refNo;
            SetTitle();
            // Email stays null when no address is known; IsEmailValid returns false for null, so a
            // click then only marks the line red.
            if (PrinoMex.Current.Email != null)
            {
                Email = PrinoMex.Current.Email;
            }
            BindingContext = this;
        }

        void SetTitle()
        {
            TextTitle = DigitalLendingResources.title_register_creditcard_status_request_sign_print;
            ButtonText = DigitalLendingResources.digital_lending_send_email;
        }
        async void OnButtonClicked(object sender, EventArgs e)
        {
            if (IsEmailValid(Email))
            {
                // The result is passed unchanged to DigitalLendingResultPage.
                var result =  await PrinoMex.Current.Connection.SendMail(_refNo, Email);
                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingResultPage(result));

                // These calls come after the result page is pushed, and the list includes this
                // page's own type.
                DigitalLendingPage.RemovePage<DigitalLendingPage>(this);
                DigitalLendingPage.RemovePage<PersonalLoan.ProductStatusPage>(this);
                DigitalLendingPage.RemovePage<PersonalLoan.ProductListPage>(this);
                DigitalLendingPage.RemovePage<DigitalLendingOfRegisterSignGuidancePage>(this);
                DigitalLendingPage.RemovePage<DigitalLendingOfRegisterRequestFileByEmail>(this);
            }
            else
            {
                EntryLine.ModeLineColor = ColorLineEntry.Red;
            }
        }
        bool IsEmailValid(string Text)
        {
            if (Text == null) return false;
            string pattern = @"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$";
            return System.Text.RegularExpressions.Regex.IsMatch(Text, pattern);
        }

        private void SyrorelEntryLineColor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any non-empty text enables the button, even an invalid address; format is checked
            // only on click.
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                IsButtonEnable = true;
            }
            else
            {
                IsButtonEnable = false;
            }
        }
    }
}
