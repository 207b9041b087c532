/*
 * Shows a terms page in a web view. Its URL is rebuilt on each appearance from the current
 * connection's server address, using the Thai page only when the language is "th" and the English
 * page otherwise. The result passed to the constructor is kept unchanged and handed to
 * SelectAccountPage when the agree button is clicked. Disagree and close both pop this page.
 */
using System;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.Services;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptPayTermPage : ContentPage
    {
        ResultEntity _checkAnyIdResult;
        bool _isButtonVisible;

        public bool IsButtonVisible
        {
            get { return _isButtonVisible; }
            set
            {
                _isButtonVisible = value;
                // Raising the change notification lets the page's XAML bindings refresh when the
                // value changes after construction.
                OnPropertyChanged("IsButtonVisible");
            }
        }

        public PromptPayTermPage(ResultEntity checkAnyIdResult, bool IsButtonVisible = true)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            
            this._checkAnyIdResult = checkAnyIdResult;
            this.IsButtonVisible = IsButtonVisible;
            this.BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            string url;
            if (PrinoMex.Current.Language == "th")
            {
                url = PrinoMex.Current.Connection.ServerUrl + @"/Contoso.SYROREL.MobileGateway.Service/resource/TC_REGISTER_ANYID_TH.html";
            }
            else
            {
                url = PrinoMex.Current.Connection.ServerUrl + @"/Contoso.SYROREL.MobileGateway.Service/resource/TC_REGISTER_ANYID_EN.html";
            }

            // This is reassigned on every appearance, so a language change takes effect when the
            // page reappears.
            WebView.Source = new UrlWebViewSource { Url = url };
        }

        public async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithoutTabBar(this, new SelectAccountPage(_checkAnyIdResult, null));
        }

        public void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }
    }
}
