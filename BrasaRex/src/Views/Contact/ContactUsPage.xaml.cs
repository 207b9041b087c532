/*
 * Contact landing page that picks a font size from screen width, binds its markup to itself,
 * reports page views through PrinoMex whenever it appears, and on each tap logs an event then
 * pushes the matching detail page.
 */
using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Contact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : ContentPage
    {
        public double FrameMainFontSize { get; set; }

        public ContactUsPage()
        {
            // Widths of 320 or less get 13, wider screens 17; the property raises no change
            // notice, so it must be set before BindingContext is assigned.
            if(DeviceInfo.Current.ScreenWidth <= 320)
            {
                FrameMainFontSize = 13;
            }
            else
            {
                FrameMainFontSize = 17;
            }

            InitializeComponent ();

            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML read FrameMainFontSize.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including returning from a pushed page, so views are
            // reported again each time.
            PrinoMex.Current.PostPageViewModal("ContactUs", "ContactUs");
            PrinoMex.Current.SendAnalyticsScreen("Contact");
            PrinoMex.Current.FirePageView("ContactUsLanding", "ContactUs", new string[] { "ContactUs" });
        }

        async void ContactDalviroTapped(object sender, EventArgs args)
        {
            // The event is posted before the push is awaited.
            PrinoMex.Current.PostEvent("ContactUs ", "ContactFenlarex", "Y");
            await Navigation.PushAsync(new ContactDalviRoPage());
        }
        async void CreditCardTapped(object sender, EventArgs args)
        {
            PrinoMex.Current.PostEvent("ContactUs ", "ContactCreditCard", "Y");
            await Navigation.PushAsync(new CreditCardPage());
        }
        async void InvestmentTapped(object sender, EventArgs args)
        {
            PrinoMex.Current.PostEvent("ContactUs ", "Contactinvestment", "Y");
            await Navigation.PushAsync(new InvestmentPage());
        }
        async void AutoLeasingTapped(object sender, EventArgs args)
        {
            PrinoMex.Current.PostEvent("ContactUs ", "ContactAuto", "Y");
            await Navigation.PushAsync(new DalviroAutoPage());
        }
    }
}
