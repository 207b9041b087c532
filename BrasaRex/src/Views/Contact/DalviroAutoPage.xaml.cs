/*
 * Shows contact details for two lenders, each held as a SubContactModel on the page, which is its
 * own binding context. The tap handlers pass one of the two models to a shared call routine or a
 * shared "more" routine. The call routine strips dashes from the number and hands it to the
 * platform IPhoneCall service. The "more" routine builds an action sheet from whichever of
 * website, email, Facebook and Twitter are set, then opens the chosen one as a URI. Each time the
 * page appears, it logs an analytics screen view.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Models;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.SAL;

namespace BrasaRex.Views.Contact
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DalviroAutoPage : ContentPage
    {
        public SubContactModel NgernTidLor { get; set; }
        public SubContactModel AutoLeasing { get; set; }

        public DalviroAutoPage()
		{
		    InitializeComponent();
            // The page draws without the navigation bar of any NavigationPage that hosts it.
            NavigationPage.SetHasNavigationBar(this, false);

            // Both models are filled before BindingContext is set, so the first binding pass sees
            // complete values. Neither sets Twitter, so the Twitter option never appears for these
            // two.
            NgernTidLor = new SubContactModel
            {
                TelNO="000-000-0000",
                Website = "https://www.cash-lender.example",
                Facebook = " https://www.facebook.com/cash.lender.example",
            };

            AutoLeasing = new SubContactModel
            {
                TelNO = "00-000-0000",
                Email = "customer.care@auto-leasing.example",
                Website = "https://www.auto-leasing.example",
                Facebook = "https://www.facebook.com/auto.leasing.example",
            };

            BindingContext = this;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including returning from a pushed page, so one visit can
            // log several views.
            PrinoMex.Current.SendAnalyticsScreen("Contact Auto Leasing");
        }

        /// <summary>
        /// Although named for car-for-cash, these two handlers act on the AutoLeasing model.
        /// </summary>
        void CarForCashCallTapped(object sender, EventArgs args)
        {
            SetPhoneCall(AutoLeasing);
        }

        void CarForCashMoreTapped(object sender, EventArgs args)
        {
            SetContactMore(AutoLeasing);
        }

        void NgernTidLorCallTapped(object sender, EventArgs args)
        {
            SetPhoneCall(NgernTidLor);
        }

        void NgernTidLorMoreTapped(object sender, EventArgs args)
        {
            SetContactMore(NgernTidLor);
        }

        /// <summary>
        /// async void, so an exception thrown after an await is not returned to the tap handler.
        /// </summary>
        private async void SetPhoneCall(SubContactModel contact)
        {
            if (string.IsNullOrEmpty(contact.TelNO))
            {
                await DisplayAlert(null, "TODO: add phone number", "OK");
                return;
            }

            if (!string.IsNullOrEmpty(contact.TelNO))
            {
                // Only dashes are removed: for example, "00-000-0000" becomes "000000000", while
                // spaces or brackets would pass through.
                var uri = contact.TelNO.Replace("-", string.Empty);
                DependencyService.Get<IPhoneCall>().MakeCall(uri);
            }
        }

        private async void SetContactMore(SubContactModel contact)
        {
            // Options are listed in check order: website, email, Facebook, Twitter.
            var actionSheetList = new List<string>();

            if (!string.IsNullOrEmpty(contact.Website))
            {
                actionSheetList.Add(LandingResources.contact_visit_website);
            }

            if (!string.IsNullOrEmpty(contact.Email))
            {
                actionSheetList.Add(LandingResources.contact_via_email);
            }

            if (!string.IsNullOrEmpty(contact.Facebook))
            {
                actionSheetList.Add(LandingResources.contact_via_facebook);
            }

            if (!string.IsNullOrEmpty(contact.Twitter))
            {
                actionSheetList.Add(LandingResources.contact_via_twitter);
            }

            if (actionSheetList.Count > 0)
            {
                // Returns the tapped button's text, so each choice is matched back by its resource
                // string. Cancel or dismissal matches none of the checks below.
                var answer = await DisplayActionSheet(null, LandingResources.contact_cancel, null, actionSheetList.ToArray());
                
                if (answer == LandingResources.contact_visit_website)
                {
                    Device.OpenUri(new Uri(contact.Website));
                }

                if (answer == LandingResources.contact_via_email)
                {
                    // Prefixing mailto: lets the device open its mail handler with the address
                    // filled in.
                    Device.OpenUri(new Uri("mailto:" + contact.Email));
                }

                if (answer == LandingResources.contact_via_facebook)
                {
                    Device.OpenUri(new Uri(contact.Facebook));
                }

                if (answer == LandingResources.contact_via_twitter)
                {
                    Device.OpenUri(new Uri(contact.Twitter));
                }
            }
            else
            {
                // Shown only when all four links are empty.
                await DisplayAlert(null, "TODO: add contact address", "OK");
            }
        }
    }
}
