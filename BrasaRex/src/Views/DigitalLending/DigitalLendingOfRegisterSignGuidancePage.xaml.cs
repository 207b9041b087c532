/*
 * Shows the signing guidance screen of the digital lending flow, using itself as the binding
 * context so its notifying properties drive the layout. The constructor stores a show-all flag, a
 * link and a reference number. Each time the page appears, OnAppearing turns the flag into the
 * IsShowOne/IsShowTwo pair. The two tap handlers check the stored reference number and link before
 * navigating or opening the browser.
 */
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterSignGuidancePage : ContentPage
    {
        string _textTitle;
        /// <summary>
        /// Read only in OnAppearing: true shows the second section, false shows the first.
        /// </summary>
        private bool _isShowAll;
        private bool _isShowOne;
        private bool _isShowTwo;
        private string _link;
        private string _refNo;

        public string TextTitle { get => _textTitle; set { _textTitle = value; OnPropertyChanged(nameof(TextTitle)); } }

        public bool IsShowOne { get => _isShowOne; set { _isShowOne = value; OnPropertyChanged(nameof(IsShowOne)); } }
        public bool IsShowTwo { get => _isShowTwo; set { _isShowTwo = value; OnPropertyChanged(nameof(IsShowTwo)); } }

        public DigitalLendingOfRegisterSignGuidancePage(bool isShowAll, string Link,string refNo)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SetTitle();
            _isShowAll = isShowAll;
            _link = Link;
            _refNo = refNo;
            // The page binds to itself, and TextTitle is already set by this point; later changes
            // to IsShowOne or IsShowTwo reach the view through OnPropertyChanged.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The two flags are always set as opposites, so exactly one section is visible after
            // every appearance.
            if (_isShowAll)
            {
                IsShowOne = false;
                IsShowTwo = true;
            }
            else
            { 
                IsShowOne = true;
                IsShowTwo = false;
            }
        }

        void SetTitle()
        { 
            TextTitle = BrasaRex.Resources.DigitalLendingResources.digital_lending_signing_guidance;
        }

        private async void OnRequestEmail_Tapped(object sender, EventArgs e)
        {
            // A null or empty reference number shows an alert instead of opening the email request
            // page; the message joins two resource strings around a fixed ID label.
            if (string.IsNullOrEmpty(_refNo))
            {
                await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.status_errer_message_dont_have_aycaprefid + " ZENVARORefID " + BrasaRex.Resources.DigitalLendingResources.status_errer_message_wrong, BrasaRex.Resources.StringResources.error_button_ok);
            }
            else
            {
                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterRequestFileByEmail(_refNo));
            }
        }

        private async void OnCreditCardCenter_Tapped(object sender, EventArgs e)
        {
            var uri = _link;

            // A null or empty link shows the missing-branch-link alert instead of opening the
            // browser.
            if (string.IsNullOrEmpty(uri))
            {
                await DisplayAlert("", BrasaRex.Resources.DigitalLendingResources.status_errer_message_dont_have_link_branch, BrasaRex.Resources.StringResources.error_button_ok);
            }
            else
            {
                Device.OpenUri(new Uri(uri));
            }
        }
    }
}
