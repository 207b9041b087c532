/*
 * Shows an announcement's text on a page with no navigation bar, picking the English or Thai text
 * by the current language. The preferred text is trimmed, then passed through GetValueOrDefault
 * with the other language's text as the default.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.Service;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JailBreakBlockPage : ContentPage
    {
        AnnouncementEntity announce;

        public JailBreakBlockPage(AnnouncementEntity __announce)
        {
            announce = __announce;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Only the exact value "en" selects English first; any other language setting puts the
            // Thai text first.
            if (PrinoMex.Current.Language == "en") {
                lblDetail.Text = announce.AnnouncementEN
                    .GetValueOrDefault("").Trim().GetValueOrDefault(announce.AnnouncementTH.GetValueOrDefault(""));
            }
            else
            {
                lblDetail.Text = announce.AnnouncementTH
                    .GetValueOrDefault("").Trim().GetValueOrDefault(announce.AnnouncementEN.GetValueOrDefault(""));
            }
        }
    }
}
