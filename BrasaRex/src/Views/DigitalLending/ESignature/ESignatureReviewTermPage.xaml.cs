/*
 * Shows a terms page in a web view with no navigation bar; callers set the heading through
 * TitlePage and the address through Uri, where a leading "~" is expanded against the current
 * connection's server URL and service path.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using static BrasaRex.Views.DigitalLending.IFin.IFinHelper;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureReviewTermPage : ContentPage
    {
        public ESignatureReviewTermPage()
        {
            InitializeComponent();

            //Navigation bar
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public string TitlePage
        {
            get { return Helper.ObjToStr(TitleName.Text); }
            // Null or empty titles are ignored, so the label keeps its current text.
            set { if (!string.IsNullOrEmpty(value)) TitleName.Text = value; }
        }

        public string Uri
        {
            set
            {
                if (!Helper.IsNoValue(value))
                {
                    // The "~" is dropped and the rest is appended after the server URL and service
                    // path, so "~x" becomes server URL + path + "x".
                    if (Helper.ObjToStr(value).StartsWith("~", StringComparison.OrdinalIgnoreCase))
                    {
                        value = Helper.ObjToStr(PrinoMex.Current.Connection.ServerUrl +
                                                                PrinoMex.Current.Connection.NDIDServicePath +
                                                                Helper.ObjToStr(value).Substring(1));
                    }
                    webView.Uri = Helper.ObjToStr(value);
                    webView.WidthRequest = DeviceInfo.Current.ScreenWidth;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so it does not pop the page.
            return true;
        }

        protected override void OnAppearing()
        {
            Title = "ReviewTerm";
            // The title is set first so TagPostPageView receives the page already titled.
            TagPostPageView(this, null);
        }
    }
}
