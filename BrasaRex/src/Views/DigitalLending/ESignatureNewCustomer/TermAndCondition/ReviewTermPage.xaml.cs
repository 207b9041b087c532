/*
 * Shows a terms-review screen made of a title label and a web view, with the page's navigation bar
 * hidden. Callers set TitlePage and Uri after construction; Uri can expand a "~"-prefixed path
 * against the current connection's server settings. The hardware back button is consumed, and a
 * page view is tagged each time the page appears.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReviewTermPage : ContentPage
    {
        public ReviewTermPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                // TitlePage reads TitleName.Text, so this enables the label only when the XAML
                // already gave it text.
                TitleName.IsEnabled = !string.IsNullOrEmpty(TitlePage);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        public string TitlePage
        {
            get { return TitleName.Text; }
            set
            {
                try
                {
                    // An empty value is ignored, keeping the current title.
                    if (!string.IsNullOrEmpty(value))
                    {
                        TitleName.Text = value;
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
            }
        }

        public string Uri
        {
            set
            {
                try
                {
                    if (!Helper.IsNoValue(value))
                    {
                        // A "~" marks a relative path: "~terms" becomes ServerUrl +
                        // NDIDServicePath + "terms", with the tilde dropped.
                        if (Helper.ObjToStr(value).StartsWith("~", StringComparison.OrdinalIgnoreCase))
                            value = Helper.ObjToStr(PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + Helper.ObjToStr(value).Substring(1));


                        webView.Uri = Helper.ObjToStr(value);    
                        webView.WidthRequest = DeviceInfo.Current.ScreenWidth;
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }
            }

        }

        protected override void OnDisappearing()
        {
            // Clears any waiting indicator left over this page.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the press, so back never leaves this page.
            return true;
        }

        protected override void OnAppearing()
        {
            Title = "ReviewTerm";
            IFinHelper.TagPostPageView(this, null);

        }
    }
}
