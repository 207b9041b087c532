/*
 * Builds a contact page with two sets of contact details, local and overseas, and lets the user
 * call a number or pick another contact channel. The constructor fills both SubContactModel
 * properties and then makes the page its own binding context, so the XAML bindings read them. Each
 * tap handler passes one of the two models to a shared helper. SetPhoneCall dials through a
 * platform IPhoneCall service, and SetContactMore offers an action sheet of the channels that have
 * values and opens the chosen one's URI.
 */
using System;
using System.Collections.Generic;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;

using BrasaRex.Services;

namespace BrasaRex.Views.Contact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactDalviRoPage : ContentPage
    {
        /// <summary>
        /// Public so XAML bindings can reach them; both are set once in the constructor.
        /// </summary>
        public SubContactModel LocalEnquiries { get; set; }
        public SubContactModel OverseaEnquiries { get; set; }

        public ContactDalviRoPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Email holds a web page address: the Thai path is used when the current language,
            // upper-cased, equals "TH" (so "th" or "Th" also match), and the English path is used
            // otherwise.
            LocalEnquiries = new SubContactModel 
            {
                Website = "https://www.bank.example",
                TelNO = "1234",
                Email = PrinoMex.Current.Language.ToUpper() == "TH"
                        ? "https://www.bank.example/bank/th/contact/cu/contactus.html?prodId=20&cateId=21"
                        : "https://www.bank.example/bank/en/contact/cu/contactus.html?prodId=20&cateId=21",
                Facebook = "https://www.facebook.com/ExampleBankPage",
                Twitter = "https://twitter.com/ExampleBankPage"
            };

            OverseaEnquiries = new SubContactModel
            {
                TelNO = "02-123-4567",
                Website = "https://www.bank.example",
                Email = PrinoMex.Current.Language.ToUpper() == "TH"
                        ? "https://www.bank.example/bank/th/contact/cu/contactus.html?prodId=20&cateId=21"
                        : "https://www.bank.example/bank/en/contact/cu/contactus.html?prodId=20&cateId=21",
                Facebook = "https://www.facebook.com/ExampleBankPage",
                Twitter = "https://twitter.com/ExampleBankPage"
            };
             
            // Assigned after both models exist so the first binding pass sees filled values; these
            // auto-properties raise no change notice, so a later reassignment would not refresh
            // the view.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returning from another page, so the screen view
            // is reported each time.
            PrinoMex.Current.SendAnalyticsScreen("Contact Bank");
        }

        void LocalPhoneCallTapped(object sender, EventArgs args)
        {
            SetPhoneCall(LocalEnquiries);
        }

        void OverSeaPhoneCallTapped(object sender, EventArgs args)
        {
            SetPhoneCall(OverseaEnquiries);
        }

        void LocalContactMoreTapped(object sender, EventArgs args)
        {
            SetContactMore(LocalEnquiries);
        }

        void OverSeaContactMoreTapped(object sender, EventArgs args)
        {
            SetContactMore(OverseaEnquiries);
        }

        /// <summary>
        /// An empty number shows an alert and stops; otherwise dashes are stripped before dialing,
        /// e.g. "02-123-4567" becomes "021234567".
        /// </summary>
        async void SetPhoneCall(SubContactModel contact)
        {
            if (string.IsNullOrEmpty(contact.TelNO))
            {
                await DisplayAlert(null, "TODO: add phone number", "OK");
                return;
            }

            if (!string.IsNullOrEmpty(contact.TelNO)) 
            {
                var tel = contact.TelNO.Replace("-", string.Empty);
                DependencyService.Get<IPhoneCall>().MakeCall(tel);
            }
        }

        /// <summary>
        /// Buttons follow the order website, email, Facebook, Twitter, and only non-empty fields
        /// are offered; with none, an alert is shown instead.
        /// </summary>
        async void SetContactMore(SubContactModel contact)
        {
            var strLst = new List<string>();

            if (!string.IsNullOrEmpty(contact.Website))
            {
                strLst.Add(BrasaRex.Resources.LandingResources.contact_visit_website);
            }

            if (!string.IsNullOrEmpty(contact.Email))
            {
                strLst.Add(BrasaRex.Resources.LandingResources.contact_via_email);
            }

            if (!string.IsNullOrEmpty(contact.Facebook))
            {
                strLst.Add(BrasaRex.Resources.LandingResources.contact_via_facebook);
            }

            if (!string.IsNullOrEmpty(contact.Twitter))
            {
                strLst.Add(BrasaRex.Resources.LandingResources.contact_via_twitter);
            }

            if (strLst.Count > 0)
            {
                // The returned value is the text of the tapped button, or the cancel text, so it
                // is matched against the same resource strings that built the list; Cancel matches
                // no branch and nothing opens.
                var result = await DisplayActionSheet(
                    null,
                    BrasaRex.Resources.LandingResources.contact_cancel,
                    null,
                    strLst.ToArray());

                if (result == BrasaRex.Resources.LandingResources.contact_visit_website)
                {
                    // new Uri throws if the stored value is not an absolute URI, so each field
                    // must hold a full address.
                    Device.OpenUri(new Uri(contact.Website));
                }

                if (result == BrasaRex.Resources.LandingResources.contact_via_email)
                {
                    Device.OpenUri(new Uri(contact.Email));
                }

                if (result == BrasaRex.Resources.LandingResources.contact_via_facebook)
                {
                    Device.OpenUri(new Uri(contact.Facebook));
                }

                if (result == BrasaRex.Resources.LandingResources.contact_via_twitter)
                {
                    Device.OpenUri(new Uri(contact.Twitter));
                }
            }
            else
            {
                await DisplayAlert(null, "TODO: add contact address", "OK");
            }
        }
    }
}
