/*
 * Full-screen page that shows a title and loads a web page, with the navigation bar hidden and
 * back navigation blocked. Callers set TitlePage and Uri after construction.
 */
namespace BrasaRex.Views.OpenAccOnline
{
    using BrasaRex.SAL;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class JHWReviewOpenAccountTermPage : ContentPage
    {
        public JHWReviewOpenAccountTermPage()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        public string TitlePage
        { 
            get => TitleName.Text.ToString(); 
            set{
                // Null or empty titles are ignored, keeping the current label text.
                if (!string.IsNullOrEmpty(value))
                {
                    this.TitleName.Text = value;
                }
            }
        }


        public string Uri
        {
            set
            {
                if (value != null)
                {
                    // A leading "~" is replaced with the connection's server URL plus service
                    // path, so "~/terms" becomes server + path + "/terms".
                    if (value.StartsWith("~", StringComparison.Ordinal))
                    {
                        value = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + value.Substring(1);
                    }

                    this.webView.Uri = value;
                    this.webView.WidthRequest = DeviceInfo.Current.ScreenWidth;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the back button never leaves this
            // page.
            return true;
        }
    }
}
