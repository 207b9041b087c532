/*
 * Shows contact options for two fixed investment contacts, and the page binds to itself so its
 * markup can read the MutualFund and Securities models. Each of the four tap handlers hands one of
 * those models to a shared routine. The call routine strips hyphens and dials through the platform
 * IPhoneCall service. The more-options routine offers only the channels the contact has filled in
 * and opens the one chosen.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Models;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Contact
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvestmentPage : ContentPage
    {
        public SubContactModel MutualFund { get; set; }

        public SubContactModel Securities { get; set; }

        public InvestmentPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            MutualFund = new SubContactModel()
            {
                TelNO = "02-555-0101",
                Email = "support@fundhouse.example",
                Website = "http://www.fundhouse.example",
                Facebook = "",
                Twitter = ""
            };
            Securities = new SubContactModel()
            {
                TelNO = "02-555-0202",
                Email = "trading@brokerage.example",
                Website = "https://www.brokerage.example "
            };
            // Set after both models are built, because these auto-properties raise no change
            // notification and bindings only read them when the context is assigned.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the screen is reported each time the user returns to
            // it, not only when the page is created.
            SAL.PrinoMex.Current.SendAnalyticsScreen("Contact Investment");
        }

        void DalviroMutualCallTapped(object sender, EventArgs args)
        {
            SetPhoneCall(MutualFund);
        }

        void DalviroMutualMoreTapped(object sender, EventArgs args)
        {
            SetContactMore(MutualFund);
        }

        void DalviroSecuritiesCallTapped(object sender, EventArgs args)
        {
            SetPhoneCall(Securities);
        }

        void DalviroSecuritiesMoreTapped(object sender, EventArgs args)
        {
            SetContactMore(Securities);
        }

        async void SetPhoneCall(SubContactModel contact)
        {
            // An empty or null number shows an alert and returns before any dial attempt.
            if (string.IsNullOrEmpty(contact.TelNO))
            {
                await DisplayAlert(null, "TODO: add phone number", "OK");
                return;
            }

            // remove hyphen
            if (!string.IsNullOrEmpty(contact.TelNO))
            {
                // For example, "02-555-0101" becomes "025550101" before it reaches the platform
                // dialer.
                string phoneno = contact.TelNO.Replace("-", string.Empty);
                DependencyService.Get<IPhoneCall>().MakeCall(phoneno);
            }
        }

        async void SetContactMore(SubContactModel contact)
        {
            // Entries are added in website, email, Facebook, Twitter order, skipping null or empty
            // fields. MutualFund's empty Facebook and Twitter and Securities' unset ones both
            // leave two entries.
            var sheetData = new List<string>();

            if (!string.IsNullOrEmpty(contact.Website))
                sheetData.Add(BrasaRex.Resources.LandingResources.contact_visit_website);

            if (!string.IsNullOrEmpty(contact.Email))
                sheetData.Add(BrasaRex.Resources.LandingResources.contact_via_email);

            if (!string.IsNullOrEmpty(contact.Facebook))
                sheetData.Add(BrasaRex.Resources.LandingResources.contact_via_facebook);

            if (!string.IsNullOrEmpty(contact.Twitter))
                sheetData.Add(BrasaRex.Resources.LandingResources.contact_via_twitter);

            if (sheetData.Count > 0)
            {
                var action = await DisplayActionSheet(null, BrasaRex.Resources.LandingResources.contact_cancel, null, sheetData.ToArray());
                // The chosen text is matched against the same resource strings that built the
                // sheet, so picking cancel matches none of them and nothing opens.
                if (action == BrasaRex.Resources.LandingResources.contact_visit_website)
                    Device.OpenUri(new Uri(contact.Website));
                if (action == BrasaRex.Resources.LandingResources.contact_via_email)
                    Device.OpenUri(new Uri("mailto:" + contact.Email));
                if (action == BrasaRex.Resources.LandingResources.contact_via_facebook)
                    Device.OpenUri(new Uri(contact.Facebook));
                if (action == BrasaRex.Resources.LandingResources.contact_via_twitter)
                    Device.OpenUri(new Uri(contact.Twitter));
            }
            else
            {
                // With no usable fields, an alert replaces an empty sheet.
                await DisplayAlert(null, "TODO: add contact address", "OK");
            }
        }
    }
}
