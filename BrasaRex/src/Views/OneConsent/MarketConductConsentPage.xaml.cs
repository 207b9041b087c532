/*
 * Shows a modal consent popup with two agreement checkboxes, and acts as its own binding context
 * so the XAML binds directly to the properties below. Checking either box recomputes whether the
 * confirm button is enabled. Confirming encodes both answers as a two-character Y/N string, sends
 * it through the current connection, and removes the popup. Link commands open a web view or a PDF
 * viewer popup on top of this one.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrasaRex.Views.OneConsent
{
    public partial class MarketConductConsentPage : PopupPage
    {
        private bool isAcceptAgreement1 = false;
        private bool isAcceptAgreement2 = false;
        private bool isEnableConfirmButton = false;
        /// <summary>
        /// Read once per page instance by the field initializer, so a later change to the animation
        /// setting does not affect this popup's transitions.
        /// </summary>
        private readonly bool isAnimationEnabled = DependencyService.Get<IAnimationService>().IsAnimationEnabled();

        /// <summary>
        /// Font sizes are recalculated from the current multiplier on every read; a multiplier of
        /// 1.5 gives 16.5 and 12.
        /// </summary>
        public double NormalFontSize => 11 * FontUtils.CurrentMultiplier;
        public double SmallFontSize => 8 * FontUtils.CurrentMultiplier;
        public bool IsAcceptAgreement1
        {
            get => isAcceptAgreement1;
            set
            {
                isAcceptAgreement1 = value;
                OnPropertyChanged();
            }
        }

        public bool IsAcceptAgreement2
        {
            get => isAcceptAgreement2;
            set
            {
                isAcceptAgreement2 = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnableConfirmButton
        {
            get => isEnableConfirmButton;
            set
            {
                isEnableConfirmButton = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read builds a new command. False sends the bound URL to a web view popup, and true
        /// sends it to the PDF viewer.
        /// </summary>
        public ICommand HyperLinkCommand => GetLinkCommand(false);

        public ICommand HyperLinkPdfCommand => GetLinkCommand(true);

        public MarketConductConsentPage() : base()
        {
            InitializeComponent();
            BindingContext = this;
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the popup can only be closed through
        /// its buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // The removal runs only while this page is still on the popup stack.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
            {
                PopupNavigation.Instance.RemovePageAsync(this, isAnimationEnabled);
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            char ToConsentAnswerChar(bool isChecked)
            {
                if (isChecked)
                    return 'Y';
                else
                    return 'N';
            }

            // One character per agreement, in fixed order: a checked first box and an unchecked
            // second box yield "YN".
            char[] yesNoString = new char[]
                {
                    ToConsentAnswerChar(isAcceptAgreement1),
                    ToConsentAnswerChar(isAcceptAgreement2),
                };

            _ = PrinoMex.Current.Connection.ConfirmPopupConsent(new string(yesNoString));
            if (PopupNavigation.Instance.PopupStack.Contains(this))
            {
                PopupNavigation.Instance.RemovePageAsync(this, isAnimationEnabled);
            }
        }

        private void AcceptAgreement1_Checked(object sender, EventArgs e)
        {
            UpdateAcceptAgreementCheckBoxAndComfirmButton();
        }

        private void AcceptAgreement2_Checked(object sender, EventArgs e)
        {
            UpdateAcceptAgreementCheckBoxAndComfirmButton();
        }

        private void UpdateAcceptAgreementCheckBoxAndComfirmButton()
        {
            // One accepted agreement is enough. The button is disabled again only when both boxes
            // are unchecked.
            IsEnableConfirmButton = IsAcceptAgreement1 || IsAcceptAgreement2;
        }

        private Command<string> GetLinkCommand(bool isPdf)
        {
            Action<string> action;
            if (isPdf)
            {
                action = (url) => PopupNavigation.Instance.PushAsync(new PopupPdfViewer() { Url = url }, isAnimationEnabled);
            }
            else
            {
                action = (url) => PopupNavigation.Instance.PushAsync(new PopupWebView(url), isAnimationEnabled);
            }

            return new Command<string>(action);
        }
    }
}
