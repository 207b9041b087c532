/*
 * Shows one announcement on a page with no navigation bar, putting its text in the current
 * language into the detail label and offering the other language's text as the fallback.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnnouncementAlertPage : ContentPage
    {
        DTO.AnnouncementEntity announce;
        public AnnouncementAlertPage(DTO.AnnouncementEntity __announce)
        {
            announce = __announce;
            // Must run before lblDetail is set, since the XAML fields are assigned here.
            InitializeComponent();
            this.BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            // Any language value other than "en" takes the Thai-first branch.
            if (SAL.PrinoMex.Current.Language == "en")
            {
                // The English text is trimmed, and the Thai text is passed as its fallback.
                lblDetail.Text = announce.AnnouncementEN.GetValueOrDefault("").Trim().GetValueOrDefault(announce.AnnouncementTH.GetValueOrDefault(""));
            }
            else
            {
                lblDetail.Text = announce.AnnouncementTH.GetValueOrDefault("").Trim().GetValueOrDefault(announce.AnnouncementEN.GetValueOrDefault(""));
            }
        }
    }
}
