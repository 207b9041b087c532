/*
 * Shows the result of a consent withdrawal. The constructor copies the result's body text and link
 * caption into bindable properties, keeps its link URL privately, then binds the page to itself so
 * the XAML can show both texts. The back button is swallowed, so the user leaves through OK, which
 * goes to the overview page behind a waiting sign, or through the link.
 */
using BrasaRex.DTO.PDPA;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.PDPA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConsentSuccessPage : ContentPage
    {
        private string resultMessage;
        public string ResultMessage
        {
            get => resultMessage;
            set
            {
                resultMessage = value;
                // The change notification lets bound labels refresh whenever the text is replaced.
                OnPropertyChanged("ResultMessage");
            }
        }

        private string linkMessage;
        public string LinkMessage
        {
            get => linkMessage;
            set
            {
                linkMessage = value;
                OnPropertyChanged("LinkMessage");
            }
        }

        private string linkUrl;

        public WithdrawConsentSuccessPage(WithdrawResultEntity confirmResult)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            ResultMessage = confirmResult.ConsentBody;
            LinkMessage = confirmResult.LinkCaption;
            linkUrl = confirmResult.LinkUrl;

            // Binding to the page itself makes XAML paths resolve against ResultMessage and
            // LinkMessage.
            BindingContext = this;
        }

        protected override bool OnBackButtonPressed()
        {
            // Disable back by forcing to return with true
            return true;
        }

        private void OkButton_Clicked(object sender, EventArgs e)
        {
            TaskUtils.SafeMutipleClickAction(() =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                NavigationUtils.GoToOverviewPage();
                FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        private void Link_Tapped(object sender, EventArgs e)
        {
            // A null, empty or whitespace URL makes the tap do nothing.
            if (!string.IsNullOrWhiteSpace(linkUrl))
            {
                Launcher.OpenAsync(PDPAHelper.GetValidUri(linkUrl));
            }
        }
    }
}
